using System;
using UnityEngine;

namespace WorldMachineDialogueSystem
{
    /// <summary>
    /// Saves which dialogue an NPC has by its ID; restoring finds the dialogue with that ID in Resources.
    /// </summary>
    [Serializable]
    public class DialogueSaveData
    {
        [SerializeField] string dialogueId;

        DialogueStateMachine currentDialogue;

        public DialogueStateMachine CurrentDialogue { get { return currentDialogue; } set { currentDialogue = value; } }

        public string Serialize()
        {
            dialogueId = currentDialogue ? currentDialogue.DialogueID : null;
            return JsonUtility.ToJson(this);
        }

        public static DialogueStateMachine Deserialize(string data)
        {
            string id = JsonUtility.FromJson<DialogueSaveData>(data).dialogueId;
            return Array.Find(Resources.LoadAll<DialogueStateMachine>(string.Empty), x => x.DialogueID == id);
        }
    }
}
