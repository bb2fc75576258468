/*
 * State machine action that counts the objects registered under a quest tag and writes the count
 * into an integer variable when its state is entered. Initialize gives the action a fresh string
 * variable to hold the tag name.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace QuestSystem
{
    [MenuLocation("Quest system/Get objects with quest tag count")]
    public class GetObjectsWithQuestTagCount : WorldMachine.Action, IOnEnterHandler, IInitializableStateMachineObject
    {
        [SerializeField] StringVariable tag;
        [SerializeField] IntegerVariable target;

        public void Initialize()
        {
            tag = Owner.CreateStateMachineObject<StringVariable>();
        }

        public void OnEnter(Transition transition)
        {
            if (target == null || tag == null) {
                return;
            }

            // An unknown tag gives 0.
            target.IntegerValue = Tag.GetObjectsWithTagCount(tag.Value);
        }
    }
}
