/*
 * Holds one LocalizedString per language in a serializable list and converts implicitly to the
 * text for the current language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    [Serializable]
    public class LocalizedStringBundle
    {
        [SerializeField]
        private List<LocalizedString> localizedStrings;

        /// <summary>
        /// Creates one empty entry per supported language, in the manager's order.
        /// </summary>
        public LocalizedStringBundle()
        {
            localizedStrings = new List<LocalizedString>();
            for (int i = 0; i < LocalizationManager.SupportedLanguagesCount; i++)
            {
                localizedStrings.Add(new LocalizedString(string.Empty, LocalizationManager.GetSupportedLanguage(i)));
            }
        }

        public LocalizedStringBundle(params LocalizedString[] parameters)
        {
            localizedStrings = new List<LocalizedString>();
            localizedStrings.AddRange(parameters);
        }

        public int StringsCount { get { return localizedStrings.Count; } }

        /// <summary>
        /// The List indexer throws for an index outside 0 to StringsCount - 1.
        /// </summary>
        public LocalizedString GetString(int index)
        {
            return localizedStrings[index];
        }

        public LocalizedString GetString(SystemLanguage language)
        {
            // Skips null entries, returns the first match when a language appears twice, and
            // returns null when none matches.
            return localizedStrings.Find(x=> x != null && x.Language == language);
        }

        public static implicit operator string (LocalizedStringBundle bundle)
        {
            var localizedString = bundle.GetString( LocalizationManager.CurrentLanguage);
            // Falls back to the default only when no entry exists. An existing entry with an empty
            // value still returns the empty string.
            if (localizedString == null) 
            {
                localizedString = bundle.GetString(LocalizationManager.DefaultLanguage);
            }
            return localizedString == null ? "No localization" : localizedString.Value;
        }
    }
}
