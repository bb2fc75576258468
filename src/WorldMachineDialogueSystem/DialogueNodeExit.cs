/*
 * Dialogue node exit that can hold one optional DialogueExitAction. The action, created through
 * the owning state machine, gates the exit: while it exists and is not ready, no transition is
 * reported. Enter, update and exit calls reach the action after the base handling, but only for
 * the handler interfaces it implements.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    public class DialogueNodeExit : MultiTransitionsNodeExit
    {
        [SerializeField] DialogueExitAction action;

        public DialogueExitAction Action { get { return action; } }

        /// <summary>
        /// This check is virtual, so derived exits can allow other types. CreateAction checks every
        /// request against it.
        /// </summary>
        public virtual bool CanActionBeAssigned(Type type)
        {
            return type == typeof(DialogueExitAction) || type.IsSubclassOf(typeof(DialogueExitAction));
        }

        public DialogueExitAction CreateAction(Type type)
        {
            // A rejected type leaves the current action in place and returns null.
            if (!CanActionBeAssigned(type)) {
                Debug.LogError("Can't add action to dialogue exit");
                return null;
            }

            action = Owner.CreateStateMachineObject(type) as DialogueExitAction;
            return action;
        }

        /// <summary>
        /// Deletes the action object itself and clears the reference, so the exit stops gating.
        /// </summary>
        public void RemoveAction()
        {
            if (action) {
                action.Delete();
            }

            action = null;
        }

        public T CreateAction<T>() where T : DialogueExitAction
        {
            return CreateAction(typeof(T)) as T;
        }

        public override Transition GetSatisfiedTransition()
        {
            // An exit without an action falls straight through to the base check.
            if (action && !action.IsReady) {
                return null;
            }

            return base.GetSatisfiedTransition();
        }

        public override void OnEnter(Transition transition)
        {
            base.OnEnter(transition);

            var handler = action as IOnEnterHandler;
            if (handler != null) {
                handler.OnEnter(transition);
            }
        }

        public override void Update()
        {
            base.Update();

            var handler = action as IOnUpdateHandler;
            if (handler != null) {
                handler.Update();
            }
        }

        public override void OnExit(Transition transition)
        {
            base.OnExit(transition);

            var handler = action as IOnExitHandler;
            if (handler != null) {
                handler.OnExit(transition);
            }
        }
    }
}
