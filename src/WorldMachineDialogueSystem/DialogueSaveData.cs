using System;

namespace WorldMachineDialogueSystem
{
    public class DialogueSaveData
    {
        DialogueStateMachine currentDialogue;

        public DialogueStateMachine CurrentDialogue { get { return currentDialogue; } set { currentDialogue = value; } }

        public string Serialize()
        {
            throw new NotImplementedException();
        }

        public static DialogueStateMachine Deserialize(string data)
        {
            throw new NotImplementedException();
        }
    }
}
