/*
 * Sets the game's current language to the one chosen in the inspector each time Switch is called.
 */
using UnityEngine;

public class LanguageSwitcher : MonoBehaviour
{
    [SerializeField]
    private SystemLanguage language;

    public void Switch()
    {
        Localization.LocalizationManager.CurrentLanguage = language;
    }
}
