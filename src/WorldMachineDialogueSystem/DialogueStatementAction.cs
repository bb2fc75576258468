/*
 * Abstract base action for dialogue statements. It adds no members.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    public abstract class DialogueStatementAction : WorldMachine.Action
    {
    }
}
