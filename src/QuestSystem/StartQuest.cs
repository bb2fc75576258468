/*
 * Action that finds a PlayerQuestsHolder in the scene and starts the configured quest there when
 * its state is entered. If no holder exists, it logs an error and does nothing.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace QuestSystem
{
    [MenuLocation("Quest system/Start quest")]
    public class StartQuest : WorldMachine.Action, IOnEnterHandler
    {
        [SerializeField] QuestStateMachine quest;

        public void OnEnter(Transition transition)
        {
            var questsHolder = FindObjectOfType<PlayerQuestsHolder>();

            if(questsHolder == null) {
                Debug.LogError("No quest holder in scene");
                return;
            }

            questsHolder.StartQuest(quest);
        }
    }
}
