// Stand-in for Unity's UnityEngine.UI.InputField: a line the player types, ended with Enter (submit).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISubmitHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable()) m_OnEndEdit.Invoke(text); }
    }
}
