using System;
using UnityEngine;
using WorldMachine;

namespace QuestSystem
{
    /// <summary>
    /// On enter, completes the set quest on the first quest holder found in the scene. Inside the
    /// quest's own machine the reference is the running copy, so the active quest with its ID is
    /// completed.
    /// </summary>
    [MenuLocation("Quest system/Complete quest")]
    public class CompleteQuest : WorldMachine.Action, IOnEnterHandler
    {
        [SerializeField] QuestStateMachine quest;

        public void OnEnter(Transition transition)
        {
            var questsHolder = FindObjectOfType<PlayerQuestsHolder>();

            if (questsHolder == null)
            {
                Debug.LogError("No quest holder in scene");
                return;
            }

            for (int i = 0; i < questsHolder.ActiveQuestsCount; ++i)
            {
                if (questsHolder.GetActiveQuest(i).Key.QuestId == quest.QuestId)
                {
                    questsHolder.CompleteQuest(questsHolder.GetActiveQuest(i).Key);
                    return;
                }
            }

            questsHolder.CompleteQuest(quest);
        }
    }
}
