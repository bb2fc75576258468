/*
 * State machine action that finds the first object registered under a quest tag and writes it into
 * a game object variable when its state is entered. Initialize gives the action a fresh string
 * variable to hold the tag name.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace QuestSystem
{
    [MenuLocation("Quest system/Find object with quest tag")]
    public class FindObjectWithQuestTag : WorldMachine.Action, IOnEnterHandler, IInitializableStateMachineObject
    {
        [SerializeField] StringVariable tag;
        [SerializeField] GameObjectVariable target;

        public void Initialize()
        {
            tag = Owner.CreateStateMachineObject<StringVariable>();
        }

        public void OnEnter(Transition transition)
        {
            if (tag == null || target == null) {
                return;
            }

            // Stores null when no Tag component has registered this name.
            target.GameObject = Tag.GetObjectByTag(tag.Value);
        }
    }
}
