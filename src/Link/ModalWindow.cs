/*
 * Holds a dialog's yes button, no button and text field, all set in the inspector. It exposes them
 * read-only so code working on an instantiated copy can attach listeners and fill in the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Link
{
    public class ModalWindow : MonoBehaviour
    {
        [SerializeField]
        private Button yesButton;
        [SerializeField]
        private Button noButton;
        [SerializeField]
        private Text textField;

        public Text TextField
        {
            get
            {
                return textField;
            }
        }

        public Button NoButton
        {
            get
            {
                return noButton;
            }
        }

        public Button YesButton
        {
            get
            {
                return yesButton;
            }
        }
    }
}
