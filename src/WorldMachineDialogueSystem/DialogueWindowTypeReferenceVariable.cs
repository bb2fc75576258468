/*
 * Variable holding a dialogue window type reference that is set in the inspector and read through
 * Reference.
 */
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    [MenuLocation("Dialogue system/Window type reference")]
    public class DialogueWindowTypeReferenceVariable : Variable
    {
        [SerializeField] DialogueWindowTypeReference reference;

        public DialogueWindowTypeReference Reference { get { return reference; } }
    }
}
