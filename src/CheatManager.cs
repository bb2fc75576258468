using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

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

    [SerializeField]
    private InputField input;
    [SerializeField]
    private Text reply;

    private void Awake()
    {
        input.onEndEdit.AddListener(OnLineEntered);
    }

    private void OnLineEntered(string line)
    {
        OnCheatEntered.Invoke(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), ShowReply);
    }

    private void ShowReply(string text)
    {
        reply.text = text;
    }
}
