/*
 * Converts the holder's quest lists to and from JSON with JsonUtility. Completed quests are stored
 * by ID only. Active quests are stored as an ID plus the clone's JSON state. On load, the IDs are
 * matched back to the quest assets found under Resources, which are loaded once and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuestSystem
{
    [Serializable]
    public class QuestHolderSerializedData
    {
        [SerializeField] List<string> completedQuestsIds = new List<string>();
        [SerializeField] List<ActiveQuestData> activeQuestsData = new List<ActiveQuestData>();

        /// <summary>
        /// Static, so it is shared by all instances and JsonUtility does not write it into the
        /// JSON.
        /// </summary>
        static QuestStateMachine[] availableQuests;

        public static QuestStateMachine[] AvailableQuests
        {
            get
            {
                if (availableQuests == null) {
                    availableQuests = Resources.LoadAll<QuestStateMachine>(string.Empty);
                }

                return availableQuests;
            }
        }

        public List<QuestStateMachine> CompletedQuests
        {
            get {
                List<QuestStateMachine> result = new List<QuestStateMachine>();

                // IDs with no matching asset are dropped. The result follows the order of
                // AvailableQuests, not the saved order.
                result.AddRange(Array.FindAll(AvailableQuests, x => completedQuestsIds.Contains(x.QuestId)));

                return result;
            }
        }

        public List<QuestStateMachine> Quests
        {
            get {
                List<QuestStateMachine> result = new List<QuestStateMachine>();

                for (int i = 0; i < activeQuestsData.Count; ++i) {
                    string questId = activeQuestsData[i].questID;
                    // Array.Find gives null for an unknown ID. The null is still added so that
                    // indices line up with activeQuestsData.
                    result.Add(Array.Find(AvailableQuests, x => x.QuestId == questId));
                }

                return result;
            }
        }

        public string Serialize(List<KeyValuePair<QuestStateMachine, QuestStateMachine>> questsList, List<QuestStateMachine> completedQuestsList)
        {
            // Clearing first means a reused instance never appends to an earlier save.
            completedQuestsIds.Clear();
            activeQuestsData.Clear();
            completedQuestsIds.AddRange(completedQuestsList.ConvertAll(x => x.QuestId));

            for(int i = 0; i < questsList.Count; ++i) {
                var pair = questsList[i];

                activeQuestsData.Add(new ActiveQuestData() {
                    questID = pair.Key.QuestId,
                    serializedQuestState = pair.Value.ToJson()
                });
            }          
            
            return JsonUtility.ToJson(this);
        }

        public string GetSerializedQuestData(int index)
        {
            return activeQuestsData[index].serializedQuestState;
        }

        public static QuestHolderSerializedData Deserialize(string value)
        {
            return JsonUtility.FromJson<QuestHolderSerializedData>(value);
        }
    }
}
