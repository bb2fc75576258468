/*
 * Offers a teleport through a yes/no dialog. When an object with a Player component enters this
 * trigger, it spawns a copy of the dialog prefab, fills in the localized text and freezes input.
 * Yes uses the Teleport found on this object or its parents if it lets the player interact. Yes
 * and No both reach Free, which unfreezes input and destroys the dialog copy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WorldMachine;

namespace Link
{
    public class Link : MonoBehaviour 
    {
        [SerializeField]
        private Localization.LocalizedStringBundle text;
        [SerializeField]
        private ModalWindow panel;

        private GameObject windowInstance;

        public void OnTriggerEnter(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if (player == null)
            {
                return;
            }
            if (!panel)
            {
                Debug.LogError("No panel to show");
                return;
            }

            // Each entry spawns a new dialog copy, and windowInstance only keeps the latest one.
            windowInstance = Instantiate(panel.gameObject);
            var window = windowInstance.GetComponent<ModalWindow>();
            window.YesButton.onClick.AddListener(OnYes);
            window.NoButton.onClick.AddListener(OnNo);

            // The bundle converts implicitly to the current language's text.
            window.TextField.text = text;
            EventManager.Instance.FreezeInput(true);
        }

        void OnYes()
        {
            // The button callback carries no collider, so the player is found again by a
            // scene-wide search.
            Player player = FindObjectOfType<Player>();
            if (player == null)
            {
                Debug.LogError("No player found");
                return;
            }
            Teleport teleport = GetComponentInParent<Teleport>();
            if (teleport == null)
            {
                Debug.LogError("No teleport found");
                return;
            }
            if (teleport.CanInteract(player))
            {
                teleport.OnUse(player);
            }
            // Free runs whether or not the teleport allowed the interaction.
            Free();
        }

        void OnNo()
        {
            Free();
        }

        void Free()
        {
            EventManager.Instance.FreezeInput(false);
            if (windowInstance != null)
            {
                Destroy(windowInstance);
            }
        }
    }
}
