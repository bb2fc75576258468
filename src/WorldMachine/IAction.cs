/*
 * Empty marker interface with no members to implement.
 */
namespace WorldMachine
{
    public interface IAction
    {
    }
}
