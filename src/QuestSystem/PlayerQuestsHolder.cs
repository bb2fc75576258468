/*
 * Keeps the player's active and completed quests and drives the active ones forward. Each active
 * entry pairs a quest asset (Key) with a runtime clone (Value), and only the clones are updated,
 * saved as state and deleted. Start subscribes to save events, waits for the item database, starts
 * the periodic update loop and then loads saved quests. The end of a level reload runs the same
 * wait-then-load step again. Saving and loading go through QuestHolderSerializedData under the
 * "Quests" key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WorldMachine;

namespace QuestSystem
{
    public class PlayerQuestsHolder : MonoBehaviour, IStateMachineOwner
    {
        /// <summary>
        /// Created in Start once the database is ready. UpdateQuests yields it between quests.
        /// </summary>
        WaitForSeconds delay;
        [SerializeField] float questUpdateDelay = 0.5f;
        public int ActiveQuestsCount { get { return activeQuests.Count; } }
        public int CompletedQuestsCount { get { return completedQuests.Count; } }

        List<QuestStateMachine> completedQuests = new List<QuestStateMachine>();
        /// <summary>
        /// Key is the quest asset, used for ID comparisons and saving. Value is the clone that runs
        /// and holds progress.
        /// </summary>
        List<KeyValuePair<QuestStateMachine, QuestStateMachine>> activeQuests = new List<KeyValuePair<QuestStateMachine, QuestStateMachine>>();

        private void OnEnable()
        {
            EventManager.Instance.OnLevelReloadEnd += Reset;
        }

        private void OnDisable()
        {
            EventManager.Instance.OnLevelReloadEnd -= Reset ;
        }

        void Reset()
        {
            StartCoroutine(DoReset());
        }

        IEnumerator DoReset()
        {
            yield return WaitForDatabaseIsReady();
            Load();
        }

        public QuestStateMachine GetCompletedQuest(int index)
        {
            return completedQuests[index];
        }

        public void CompleteQuest(QuestStateMachine quest)
        {
            StartCoroutine(DoCompleteQuest(quest));
        }

        IEnumerator DoCompleteQuest(QuestStateMachine quest)
        {
            // The removal starts on the next frame instead of during the call.
            yield return null;

            // Every active entry with this QuestId is collected, so if one quest was started
            // twice, both clones are deleted.
            var quests = activeQuests.FindAll(x => x.Key.QuestId == quest.QuestId);

            for(int i = 0; i < quests.Count; ++i) {
                var foundQuest = quests[i];
                foundQuest.Value.Delete();
            }

            activeQuests.RemoveAll(x => x.Key.QuestId == quest.QuestId);

            // The quest is stored exactly as passed, whether it is an asset or a clone.
            // HasCompletedQuest compares only by QuestId.
            completedQuests.Add(quest);
        }

        public bool HasActiveQuest(QuestStateMachine quest)
        {
            for(int i = 0; i < activeQuests.Count; ++i) { 
                QuestStateMachine myQuest = activeQuests[i].Key;

                if (myQuest.QuestId == quest.QuestId) {
                    return true;
                }
            }

            return false;
        }

        public bool HasCompletedQuest(QuestStateMachine quest)
        {
            return completedQuests.Find(x => x.QuestId == quest.QuestId) != null;
        }

        public KeyValuePair<QuestStateMachine, QuestStateMachine> GetActiveQuest(int index)
        {
            return activeQuests[index];
        }

        /// <summary>
        /// Only the first active quest is exposed as this owner's state machine. The value is null
        /// when no quest is active.
        /// </summary>
        public StateMachine StateMachine { get { return activeQuests.Count == 0 ? null : activeQuests[0].Key; } }
        public StateMachine RuntimeStateMachine { get { return activeQuests.Count == 0 ? null : activeQuests[0].Value; } }

        protected IEnumerator WaitForDatabaseIsReady()
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            // Polls at each end of frame until ItemDatabase reports Ready.
            while (!Singleton<ItemDatabase>.Instance.Ready) {
                yield return wait;
            }
        }

        IEnumerator Start()
        {
            EventManager.Instance.OnSaveGame += Save;
            yield return WaitForDatabaseIsReady();
            delay = new WaitForSeconds(questUpdateDelay);
            // The loop starts before Load fills the lists. It reads activeQuests.Count on every
            // pass, so quests added later are picked up.
            StartCoroutine(UpdateQuests());
            Load();
        }

        protected void OnDestroy()
        { 
            EventManager.Instance.OnSaveGame -= Save;
        }

        public void Save()
        {
            PlayerSaveManager.AddSave("Quests", new QuestHolderSerializedData().Serialize(activeQuests, completedQuests));
        }

        void Load()
        {
            string key = "Quests";

            if (PlayerSaveManager.HasKey(key)) {
                Debug.Log("Quests key found");
                QuestHolderSerializedData data = QuestHolderSerializedData.Deserialize(PlayerSaveManager.LoadSave<string>(key));
                Restore(data);
            }
            else {
                Debug.Log("No quests key found");
                // Without a saved key, the current quests are cleared so that a reload starts
                // empty.
                ClearQuests();
            }
        }

        void ClearQuests()
        {
            for(int i = 0; i < activeQuests.Count; ++i) {
                var quest = activeQuests[i];

                // Clones may already be destroyed, so Unity's null check guards Delete.
                if (quest.Value) {
                    quest.Value.Delete();
                }
            }

            activeQuests.Clear();
            completedQuests.Clear();
        }

        void Restore(QuestHolderSerializedData data)
        {
            ClearQuests();

            // data.Quests keeps save order, so index i matches GetSerializedQuestData(i). Null
            // entries for unknown IDs are skipped, but i still advances, so the alignment holds.
            for(int i = 0; i < data.Quests.Count; ++i) {
                QuestStateMachine quest = data.Quests[i];

                if (!quest) {
                    continue;
                }

                // The asset is cloned, and the clone's saved state is then restored from JSON.
                var clonedQuest = quest.Clone(gameObject) as QuestStateMachine;
                clonedQuest.FromJson(data.GetSerializedQuestData(i));
                activeQuests.Add(new KeyValuePair<QuestStateMachine, QuestStateMachine>(quest, clonedQuest));
            }

            completedQuests.AddRange(data.CompletedQuests);
        }

        /// <summary>
        /// Updates one clone per delay. With 3 active quests and a 0.5 s delay, each quest updates
        /// about every 2 s: three waits inside the pass plus one at its end. A null clone still
        /// costs one wait.
        /// </summary>
        IEnumerator UpdateQuests()
        {
            while (true) {
                for(int i = 0; i < activeQuests.Count; ++i) {
                    var quest = activeQuests[i];

                    if (quest.Value == null) {
                        yield return delay;
                        continue;
                    }

                    quest.Value.Update();
                    yield return delay;
                }

                yield return delay;
            }
        }

        public void StartQuest(QuestStateMachine quest)
        {
            // There is no duplicate check, so starting an active quest again adds a second entry
            // with its own clone.
            activeQuests.Add(new KeyValuePair<QuestStateMachine, QuestStateMachine>(quest, quest.Clone(gameObject) as QuestStateMachine));
        }
    }
}
