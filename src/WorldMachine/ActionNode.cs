namespace WorldMachine
{
    public class ActionNode : StateMachineObject
    {
    }
}
