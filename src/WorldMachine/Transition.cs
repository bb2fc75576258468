namespace WorldMachine
{
    public class Transition : StateMachineObject
    {
    }
}
