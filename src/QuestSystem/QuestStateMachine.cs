/*
 * Quest state machine asset that carries an ID plus a localized name and description. On
 * Initialize it takes the first "Quest N" ID that no quest asset under Resources already uses.
 */
using System;
using UnityEngine;
using Localization;
using WorldMachine;

namespace QuestSystem
{
    public class QuestStateMachine : StateMachine
    {
        [SerializeField] string questId;
        [SerializeField] LocalizedStringBundle questName;
        [SerializeField] LocalizedStringBundle questDescription;

        public string QuestId { get { return questId; } }
        public LocalizedStringBundle QuestName { get { return questName; } }
        public LocalizedStringBundle QuestDescription { get { return questDescription; } }

        protected override void Initialize()
        {
            base.Initialize();

            QuestStateMachine[] quests = Resources.LoadAll<QuestStateMachine>(string.Empty);
            int startIndex = 0;

            // Example: if assets "Quest 0" and "Quest 1" exist, N tries 0 and then 1, and the loop
            // sets "Quest 2".
            while (true) {
                string questIdToBeSet = "Quest " + startIndex;

                if (Array.Find(quests, x => x.questId == questIdToBeSet) != null) {
                    ++startIndex;
                    continue;
                }

                questId = questIdToBeSet;
                break;
            }
        }
    }
}
