/*
 * Pairs a text with the language it is written in. Multiline gives the text a multi-line inspector
 * field, and both values stay read-only once built from code.
 */
using System;
using UnityEngine;

namespace Localization
{
    [Serializable]
    public class LocalizedString
    {
        [SerializeField, Multiline]
        private string value;
        [SerializeField]
        private SystemLanguage language;

        public LocalizedString(string inValue, SystemLanguage inLanguage)
        {
            language = inLanguage;
            value = inValue;
        }

        public string Value { get { return value; } }
        public SystemLanguage Language { get { return language; } }
    }
}
