// Stand-in for the reactive-extensions kit's UniRx namespace, of which the game uses nothing (kit not available here).
namespace UniRx
{
    internal static class Placeholder
    {
    }
}
