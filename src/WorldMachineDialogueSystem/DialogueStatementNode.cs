/*
 * Action node type that DialogueLayer accepts. It adds no members of its own.
 */
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    public class DialogueStatementNode : ActionNode
    {
    }
}
