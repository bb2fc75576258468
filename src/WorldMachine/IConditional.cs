/*
 * A single read-only IsSatisfied flag that callers read to test a condition.
 */
namespace WorldMachine
{
    public interface IConditional
    {
        bool IsSatisfied { get; }
    }
}
