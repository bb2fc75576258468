/*
 * Shows or hides a dialogue window in the scene. The window is chosen by a window-type variable
 * taken from the owning state machine. The abstract base resolves that variable in Initialize.
 * ChangeState then asks the singleton windows manager for the window of that type and assigns
 * IsVisible. A missing variable, manager or window logs an error and changes nothing. The concrete
 * action calls ChangeState when its state is entered, passing the value of a bool variable.
 */
using System;
using UniRx;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    public abstract class ChangeDialogueWindowVisibilityStateAction : DialogueStatementAction, IInitializableStateMachineObject
    {
        [SerializeField] private DialogueWindowTypeReferenceVariable dialogueWindowType;

        public void Initialize()
        {
            // Replaces the serialized field with whatever Find returns. The predicate accepts
            // every candidate. If Find returns null, ChangeState later logs and returns.
            dialogueWindowType = Owner.Find<DialogueWindowTypeReferenceVariable>(x => true);
        }

        public void ChangeState(bool state)
        {
            Debug.Log("WORLD_MACHINE Showing window");
            // Each link in the reference chain is tested in turn, so a partly configured reference
            // logs one error instead of throwing.
            if (dialogueWindowType == null || dialogueWindowType.Reference == null || dialogueWindowType.Reference.Descriptor == null || dialogueWindowType.Reference.Descriptor.Type == null)
            {
                Debug.LogError("No window type to show");
                return;
            }
            
            var windowsManager = DialogueWindowsManager.Instance;

            if (windowsManager == null)
            {
                Debug.LogError("No dialogue windows manager on the scene");
                return;
            }
            
            var dialogueWindow = windowsManager.GetDialogueWindow(dialogueWindowType.Reference.Descriptor.Type);
            if (dialogueWindow == null)
            {
                Debug.LogError("No window of type " + dialogueWindowType.Reference.Descriptor.Type.Name + " are presented in the scene");
                return;
            }

            // For MessageWindow and its subclasses, this sets the CanvasGroup state and fires
            // onShow or onHide.
            dialogueWindow.IsVisible = state;
        }
    }

    [MenuLocation("Dialogue system/Windows management/Change window visibility state")]
    public class ChangeWindowVisibilityState : ChangeDialogueWindowVisibilityStateAction, IOnEnterHandler
    {
        [SerializeField] private BoolVariable setVisible;
        
        public void OnEnter(Transition transition)
        {
            // With no bool variable assigned, entering the state hides the window.
            if (setVisible == null)
            {
                ChangeState(false);
                return;
            }
            ChangeState(setVisible.BoolValue);
        }
    }
}
