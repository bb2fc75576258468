/*
 * Keeps the UI Text on this object showing the bundle's text. It fills the text on enable and
 * refreshes it on every language change while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    public class TextLocalizator : MonoBehaviour
    {
        [SerializeField]
        private LocalizedStringBundle localizedString;

        void OnEnable()
        {
            UpdateText();
            LocalizationManager.OnLanguageChanged.AddListener(UpdateText);
        }

        void OnDisable()
        {
            LocalizationManager.OnLanguageChanged.RemoveListener(UpdateText);
        }
       
        private void UpdateText()
        {
            // The Text component is looked up on every refresh, so this object must have one.
            var text = GetComponent<Text>();
            text.text = localizedString;
        }
    }
}
