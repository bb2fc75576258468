/*
 * Extends DialogueTextStatement with a sprite that is set in the inspector and read-only from
 * code.
 */
using System;
using UnityEngine;

namespace WorldMachineDialogueSystem
{
    [Serializable]
    public class ImageAndTextDialogueStatement : DialogueTextStatement
    {
        [SerializeField] Sprite sprite;

        public Sprite Sprite { get { return sprite; } }
    }
}
