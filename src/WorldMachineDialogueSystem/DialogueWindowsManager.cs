using System;
using UnityEngine;

namespace WorldMachineDialogueSystem
{
    public class DialogueWindowsManager : Singleton<DialogueWindowsManager>
    {
        public DialogueWindow GetDialogueWindow(Type windowType)
        {
            throw new NotImplementedException();
        }

        public void ShowStatement(DialogueStatement author, DialogueStatement statement, DialogueWindow window)
        {
            throw new NotImplementedException();
        }
    }
}
