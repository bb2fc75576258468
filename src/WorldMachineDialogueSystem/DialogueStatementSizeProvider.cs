/*
 * Component holding a height value, set in the inspector or by code.
 */
using UnityEngine;

namespace WorldMachineDialogueSystem
{
    public class DialogueStatementSizeProvider : MonoBehaviour
    {
        [SerializeField] float height;

        public float Height { get { return height; } set { height = value; } }
    }
}
