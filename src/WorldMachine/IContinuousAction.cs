/*
 * Continuous actions report through IsReady whether they are ready, and the interface holds
 * nothing else.
 */
namespace WorldMachine
{
    public interface IContinuousAction
    {
        bool IsReady { get; }
    }
}
