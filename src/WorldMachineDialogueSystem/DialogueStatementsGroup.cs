/*
 * Group of text statements that also owns the list of languages its statements are localized in,
 * starting with English. Adding or removing a language makes each DialogueStatement in the group
 * match its localizations to the group. Every newly created sub-object does the same right away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    [MenuLocation("Dialogue statements group")]
    public class DialogueStatementsGroup : Group
    {
        [SerializeField] List<SystemLanguage> languages;

        public DialogueStatementsGroup()
        {
            languages = new List<SystemLanguage>() {
                SystemLanguage.English
            };
        }

        public override bool CanBeAdded(Type type)
        {
            return type == typeof(DialogueTextStatement) || typeof(DialogueTextStatement).IsAssignableFrom(type);
        }

        public int LocalizationsCount { get { return languages.Count; } }
        public SystemLanguage GetLocalization(int index) { return languages[index]; }

        public void AddLanguage(SystemLanguage language)
        {
            // A duplicate language is ignored, and no update runs.
            if (languages.Contains(language)) {
                return;
            }

            languages.Add(language);
            UpdateLocalizations();
        }

        public bool HasLocalization(SystemLanguage language)
        {
            return languages.Contains(language);
        }

        /// <summary>
        /// Objects that are not DialogueStatement are skipped.
        /// </summary>
        public void UpdateLocalizations()
        {
            for(int i = 0; i < objects.Count; ++i) {
                DialogueStatement statement = objects[i] as DialogueStatement;

                if (statement == null) {
                    continue;
                }

                statement.EqualizeLocalizationsWithParentGroup();
            }
        }

        public void RemoveLanguage(SystemLanguage language)
        {
            // Remove returns false for an absent language, so no update runs in that case.
            if (languages.Remove(language)) {
                UpdateLocalizations();
            }
        }

        public override StateMachineObject CreateSubObject(Type type)
        {
            DialogueStatement result = base.CreateSubObject(type) as DialogueStatement;
            result.EqualizeLocalizationsWithParentGroup();

            return result;
        }
    }
}
