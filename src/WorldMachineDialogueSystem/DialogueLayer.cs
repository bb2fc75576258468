/*
 * Actions layer that accepts DialogueStatementNode in addition to everything the base layer
 * allows.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    [MenuLocation("Dialogue layer")]
    public class DialogueLayer : ActionsLayer
    {
        public override bool CanBeAdded(Type type)
        {
            return base.CanBeAdded(type) || type == typeof(DialogueStatementNode);
        }
    }
}
