using System;
using UnityEngine;
using UnityEngine.Events;

public class CheatManager : MonoBehaviour
{
    /// <summary>
    /// The words of an entered cheat line, and where to send the reply.
    /// </summary>
    [Serializable]
    public class CheatEvent : UnityEvent<string[], Action<string>>
    {
    }

    public CheatEvent OnCheatEntered = new CheatEvent();
}
