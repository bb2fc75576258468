/*
 * Implementers receive OnDialogueFinish, a parameterless callback named for the end of a dialogue.
 */
using UnityEngine;

namespace WorldMachineDialogueSystem
{
    public interface IOnFinishDialogueHandler
    {
        void OnDialogueFinish();
    }
}
