/*
 * Mini-game contract: start and cancel calls, plus success, failure and cancel UnityEvents that
 * listeners can subscribe to.
 */
using UnityEngine.Events;

namespace MiniGames
{
    public interface IMiniGame
    {
        void StartGame();
        void CancelGame();
        UnityEvent OnSuccess { get; }
        UnityEvent OnFailure { get; }
        UnityEvent OnCancel { get; }
    }
}
