/*
 * Variables group that allows DialogueStatementsGroup children and everything the base allows,
 * except a plain VariablesGroup.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    [MenuLocation("Variables group")]
    public class DialogueSystemVariablesGroup : VariablesGroup
    {
        public override bool CanBeAdded(Type type)
        {
            return type != typeof(VariablesGroup) &&
                (type == typeof(DialogueStatementsGroup) || base.CanBeAdded(type));
        }
    }
}
