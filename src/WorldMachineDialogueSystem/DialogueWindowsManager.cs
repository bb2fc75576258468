/*
 * Keeps every dialogue window that has been enabled, finds one by type and shows statements on it
 * through reflection. ShowStatement considers the window's methods marked with
 * ShowStatementMethodAttribute that suit the arguments, scores each by how far up the class
 * hierarchy the arguments' runtime types must climb to reach the parameter types, and invokes the
 * lowest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WorldMachineReflectionUtility;

namespace WorldMachineDialogueSystem
{
    public class DialogueWindowsManager : Singleton<DialogueWindowsManager>
    {
        // Kept apart from the instance, so a window that wakes before the manager is not lost.
        static List<DialogueWindow> windows = new List<DialogueWindow>();

        /// <summary>
        /// Destroyed windows are pruned here, and a window enabled again is not added twice.
        /// </summary>
        internal static void Register(DialogueWindow window)
        {
            windows.RemoveAll(x => !x);

            if (!windows.Contains(window))
            {
                windows.Add(window);
            }
        }

        public DialogueWindow GetDialogueWindow(Type windowType)
        {
            // The first registered window that is alive, active and enabled and is windowType or a
            // subclass of it; null if there is none.
            return windows.Find(x => x && x.isActiveAndEnabled && windowType.IsInstanceOfType(x));
        }

        /// <summary>
        /// Calls the window's [ShowStatementMethod] that takes these arguments (without an author, the
        /// one-parameter methods) whose parameter types are the closest to theirs.
        /// </summary>
        public void ShowStatement(DialogueStatement author, DialogueStatement statement, DialogueWindow window)
        {
            // A null statement shows nothing and logs nothing.
            if (statement == null)
            {
                return;
            }

            object[] arguments = author == null ? new object[] { statement } : new object[] { author, statement };
            Type[] types = Array.ConvertAll(arguments, x => x.GetType());
            MethodsInfo methods = ReflectionUtility.GetDescriptor(window.GetType()).MethodsInfo;
            MethodDescriptor best = null;
            int bestDistance = int.MaxValue;

            for (int i = 0; i < methods.MethodsCount; ++i)
            {
                MethodDescriptor method = methods.GetMethodDescriptor(i);

                if (!method.IsCompatibleMethod(types, new[] { typeof(ShowStatementMethodAttribute) }))
                {
                    continue;
                }

                int distance = 0;

                // Distance counts base-type steps from each argument's type to the parameter's: a
                // statement whose class derives directly from DialogueStatement scores 0 against a
                // parameter of its own class and 1 against DialogueStatement.
                for (int j = 0; j < types.Length; ++j)
                {
                    for (Type t = types[j]; t != null && t != method.GetParameterInfo(j).ParameterType; t = t.BaseType)
                    {
                        ++distance;
                    }
                }

                // Strictly less, so on a tie the earlier method is kept.
                if (distance < bestDistance)
                {
                    best = method;
                    bestDistance = distance;
                }
            }

            if (best == null)
            {
                Debug.LogError("No method of " + window.GetType().Name + " shows a statement of type " + statement.GetType().Name);
                return;
            }

            best.Info.Invoke(window, arguments);
        }
    }
}
