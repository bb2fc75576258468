/*
 * Spawns a mini-game prefab at this object's position and rotation and relays its success, failure
 * and cancel events to inspector events. The prefab is checked for an IMiniGame component before
 * spawning, and the spawned copy is checked again. CancelGame asks the running copy to cancel
 * itself.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MiniGames
{
    public class MiniGameController : MonoBehaviour
    {
        [SerializeField]
        private GameObject miniGamePrefab;
        [SerializeField]
        private UnityEvent onSuccess;
        [SerializeField]
        private UnityEvent onFailure;
        [SerializeField]
        private UnityEvent onCancel;

        /// <summary>
        /// Holds the latest spawned copy, and a new StartGame replaces the reference.
        /// </summary>
        private GameObject miniGame;
        public void StartGame()
        {
            if (miniGamePrefab == null)
            {
                Debug.LogWarning("Mini game is not set");
                return;
            }

            if (miniGamePrefab.GetComponentInChildren<IMiniGame>() == null)
            {
                Debug.LogWarning("Mini game prefab has no IMiniGame component");
                return;
            }

            miniGame = Instantiate(miniGamePrefab, transform.position, transform.rotation);
            var currentMiniGame = miniGame.GetComponentInChildren<IMiniGame>();
            if (currentMiniGame == null)
            {
                // The spawned copy is destroyed so no game object without an IMiniGame is left
                // behind.
                Debug.LogWarning("Mini game prefab has no IMiniGame component");
                Destroy(miniGame);
                return; 
            }

            currentMiniGame.OnSuccess.AddListener(OnSuccess);
            currentMiniGame.OnFailure.AddListener(OnFailure);       
            currentMiniGame.OnCancel.AddListener(OnCancel);     
            // A game that also implements ICancelableMiniGame has OnCancel subscribed through that
            // interface as well.
            if (currentMiniGame is ICancelableMiniGame)
            {
                (currentMiniGame as ICancelableMiniGame).OnCancel.AddListener(OnCancel);
            }
            currentMiniGame.StartGame();
        }     

        public void CancelGame()
        {
            // Does nothing when no game was started or the spawned copy has since been destroyed.
            if (miniGame == null) return;
            var currentMiniGame = miniGame.GetComponentInChildren<IMiniGame>();
            if (currentMiniGame == null) return;
            currentMiniGame.CancelGame();
        }

        private void OnSuccess()
        {
            onSuccess.Invoke();
        }

        private void OnFailure()
        {
            onFailure.Invoke();
        }

        private void OnCancel()
        {
            onCancel.Invoke();
        }
    }
}
