/*
 * Exposes one OnCancel UnityEvent that listeners can subscribe to for cancellation.
 */
using UnityEngine.Events;

namespace MiniGames
{
    public interface ICancelableMiniGame
    {
        UnityEvent OnCancel { get; }
    }
}
