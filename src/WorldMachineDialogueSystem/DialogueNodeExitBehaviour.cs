/*
 * Exit behaviour that accepts only DialogueNodeExit types. It reports the first satisfied
 * transition among its dialogue exits, checking them in index order. Exits of other types are
 * skipped, and null means no exit is ready.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    public class DialogueNodeExitBehaviour : MultiNodeExitBehaviour
    {
        public override bool CanBeAdded(Type type)
        {
            return type == typeof(DialogueNodeExit) || type.IsSubclassOf(typeof(DialogueNodeExit));
        }

        public override Transition GetSatisfiedTransition()
        {
            for (int i = 0; i < NodeExitsCount; ++i) {
                DialogueNodeExit exit = GetNodeExit(i) as DialogueNodeExit;

                if (exit == null) {
                    continue;
                }

                Transition result = exit.GetSatisfiedTransition();

                if (result != null) {
                    return result;
                }
            }

            return null;
        }
    }
}
