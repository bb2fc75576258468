/*
 * Abstract dialogue statement variable that must align its localizations with its parent group.
 */
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    public abstract class DialogueStatement : Variable
    {
        public abstract void EqualizeLocalizationsWithParentGroup();
    }
}
