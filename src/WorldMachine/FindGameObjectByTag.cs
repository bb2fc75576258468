/*
 * Action that stores a game object found by its Unity tag into the target variable when its state
 * is entered. It does nothing if the target is unset or the tag is empty.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachine
{
    [MenuLocation("Unity/Objects/Find/Find game object by tag")]
    public class FindGameObjectByTag : Action, IOnEnterHandler
    {
        [SerializeField] string tag;
        [SerializeField] GameObjectVariable target;

        public void OnEnter(Transition transition)
        {
            if (target == null) {
                return;
            }

            if (string.IsNullOrEmpty(tag)) {
                return;
            }

            target.GameObject = GameObject.FindGameObjectWithTag(tag);
        }
    }
}
