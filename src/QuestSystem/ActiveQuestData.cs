/*
 * Serializable record pairing a quest ID with that quest's saved runtime state as JSON text.
 */
using System;
using UnityEngine;

namespace QuestSystem
{
    [Serializable]
    public class ActiveQuestData
    {
        [SerializeField] public string questID;
        [SerializeField] public string serializedQuestState;
    }
}
