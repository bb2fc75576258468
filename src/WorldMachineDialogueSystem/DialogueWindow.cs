/*
 * Base of dialogue windows; each time one is enabled it registers with the manager.
 */
using UnityEngine;
using UnityEngine.Events;

namespace WorldMachineDialogueSystem
{
    public abstract class DialogueWindow : MonoBehaviour
    {
        public abstract bool IsVisible { get; set; }
        public abstract UnityEvent OnShow { get; }
        public abstract UnityEvent OnHide { get; }

        public abstract void Clear();

        /// <summary>
        /// Overrides must call base, or the manager never finds the window.
        /// </summary>
        protected virtual void OnEnable()
        {
            DialogueWindowsManager.Register(this);
        }
    }
}
