using UnityEngine;

namespace WorldMachine
{
    public abstract class StateMachineObject : ScriptableObject
    {
        [SerializeField] StateMachine owner;

        public StateMachine Owner { get { return owner; } internal set { owner = value; } }

        public void Delete()
        {
            throw new System.NotImplementedException();
        }
    }
}
