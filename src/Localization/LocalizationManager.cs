/*
 * Keeps the supported languages, with the first entry as default. It derives an opening and
 * closing tag pair per language, stores the chosen language in PlayerPrefs, and raises an event
 * when it changes. GetLocalized pulls one language's text out of a string holding all languages
 * between their tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Localization
{
    public static class LocalizationManager
    {
        /// <summary>
        /// Raised only when CurrentLanguage is set to a different value.
        /// </summary>
        private static UnityEvent onLanguageChanged;

        private static List<SystemLanguage> supportedLanguages;
        private static List<string> supportedLanguagesShortName;
        private static List<KeyValuePair<string, string>> tags;

        static LocalizationManager()
        {
            onLanguageChanged = new UnityEvent();
            supportedLanguages = new List<SystemLanguage>()
            {
                SystemLanguage.English,
                SystemLanguage.Russian,
            };
            supportedLanguagesShortName = new List<string>();
            tags = new List<KeyValuePair<string, string>>();

            // The three lists share indices, so supportedLanguages[i] owns
            // supportedLanguagesShortName[i] and tags[i].
            for (int i = 0; i < supportedLanguages.Count; i++)
            {
                var language = supportedLanguages[i];
                // The first two letters of the enum name: English gives "En" with tags "<En>" and
                // "</En>", and Russian gives "Ru".
                var shortLanguage = language.ToString().Substring(0, 2);
                supportedLanguagesShortName.Add(shortLanguage);

                tags.Add(new KeyValuePair<string, string>("<" + shortLanguage + ">", "</" + shortLanguage + ">"));
            }
        }

        public static UnityEvent OnLanguageChanged { get { return onLanguageChanged; } }

        public static SystemLanguage DefaultLanguage
        {
            get
            {
                // The order of the list decides the default, so English must stay first to remain
                // the default.
                return supportedLanguages[0];
            }
        }

        private static readonly string LanguagePrefName = "EGProjectCurrentLanguage";

        public static SystemLanguage CurrentLanguage
        {
            get
            {
                // Stored as the enum's int value, and the default language is returned when
                // nothing has been stored yet.
                return (SystemLanguage)PlayerPrefs.GetInt(LanguagePrefName, (int)DefaultLanguage);
            }
            set
            {
                // Setting the language already in use neither writes PlayerPrefs nor raises the
                // event.
                if (value == CurrentLanguage) return;
                PlayerPrefs.SetInt(LanguagePrefName, (int)value);
                onLanguageChanged.Invoke();
            }
        }
        public static string GetLocalized(string fullString, SystemLanguage language = SystemLanguage.Unknown)
        {
            // Unknown, the default argument, means use the current language.
            if (language == SystemLanguage.Unknown) language = CurrentLanguage;
            int index = supportedLanguages.IndexOf(language);
            // A language outside the list falls back to the default's tags.
            if (index == -1) index = 0;
            KeyValuePair<string, string> tag = tags[index];
            int start = fullString.IndexOf(tag.Key, StringComparison.OrdinalIgnoreCase);

            // Without an opening tag the result is "No localization", and the error is logged only
            // in the editor.
            if (start == -1)
            {
                if (Application.isEditor)
                {
                    Debug.LogError("String " + fullString + " has no localization " + supportedLanguages[index]);
                }
                return "No localization";
            }
            start += tag.Key.Length;
            // The search for the closing tag starts after the opening tag. Example: "<en>Hi</en>"
            // for English gives start 0 + 4 = 4 and end 6, so the result is "Hi".
            int end = fullString.IndexOf(tag.Value, start, StringComparison.OrdinalIgnoreCase);
            if (end == -1)
            {
                Debug.LogError("Missing closing tag for " + fullString + " " + supportedLanguages[index]);
                // Without a closing tag, everything after the opening tag is returned.
                return fullString.Substring(start);
            }
            return fullString.Substring(start, end - start);
        }

        public static int SupportedLanguagesCount { get { return supportedLanguages.Count; } }
        public static SystemLanguage GetSupportedLanguage(int index)
        {
            // An out-of-range index gives Unknown rather than throwing.
            if (index < 0 || index >= supportedLanguages.Count)
            {
                return SystemLanguage.Unknown;
            }
            return supportedLanguages[index];
        }
    }
}
