/*
 * A read-only IsSatisfied flag for transitions, shaped like IConditional but a separate type.
 */
namespace WorldMachine
{
    public interface IConditionalTransition
    {
        bool IsSatisfied { get; }
    }
}
