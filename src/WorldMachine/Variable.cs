/*
 * Base of machine variables: a StateMachineObject with a name.
 */
using UnityEngine;

namespace WorldMachine
{
    public class Variable : StateMachineObject
    {
        [SerializeField] string variableName;

        public string VariableName { get { return variableName; } set { variableName = value; } }
    }
}
