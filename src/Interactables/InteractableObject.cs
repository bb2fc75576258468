/*
 * Makes a scene object usable through the InteractionObject interface. It shows an inspector-set
 * localized name and sprite, lets every player interact, and fires an inspector-wired event on
 * use.
 */
using UnityEngine;
using UnityEngine.Events;
using Localization;

namespace Interactables
{
    public class InteractableObject : MonoBehaviour, InteractionObject
    {
        [SerializeField]
        private UnityEvent onInteraction;
        [SerializeField]
        private LocalizedStringBundle objectName;
        [SerializeField]
        private Sprite sprite;

        public UnityEvent OnInteraction { get { return onInteraction; } }

        /// <summary>
        /// The bundle converts to the current language's text, falls back to the default language,
        /// and otherwise gives "No localization".
        /// </summary>
        public string GetName { get {return objectName; } }

        public Sprite GetSprite
        {
            get { return sprite; }
        }

        public bool CanInteract(Player player)
        {
            return true;
        }

        public void OnUse(Player player)
        {
            onInteraction.Invoke();
        }
    }
}
