using System;

namespace WorldMachine
{
    public class MultiTransitionsNodeExit : StateMachineObject
    {
        public virtual Transition GetSatisfiedTransition()
        {
            throw new NotImplementedException();
        }

        public virtual void OnEnter(Transition transition)
        {
            throw new NotImplementedException();
        }

        public virtual void Update()
        {
            throw new NotImplementedException();
        }

        public virtual void OnExit(Transition transition)
        {
            throw new NotImplementedException();
        }
    }
}
