/*
 * Keeps a set of named states for an object and saves it as JSON through PlayerSaveManager under
 * the object's SaveKey. Start waits for the ItemDatabase to be ready and loads the stored set. It
 * then fires the inspector event named after each stored state and joins the game save event.
 * Scene scripts add or remove states at runtime, and the set present at save time is what gets
 * written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Pairs a state name with the event fired when that state is restored.
/// </summary>
[System.Serializable]
public class StateSaverLoadingEvent
{
    [SerializeField]
    private string stateName;
    [SerializeField]
    private UnityEngine.Events.UnityEvent onStateLoaded;

    public string StateName
    {
        get
        {
            return stateName;
        }
    }

    public UnityEngine.Events.UnityEvent OnStateLoaded
    {
        get
        {
            return onStateLoaded;
        }
    }
}

/// <summary>
/// Wraps the list because JsonUtility serializes objects, not a bare list, at the top level.
/// </summary>
[System.Serializable]
public class StateSaverStates
{
    [SerializeField]
    private List<string> states = new List<string>();

    public List<string> States
    {
        get
        {
            return states;
        }
    }
}

public class StateSaver : MonoBehaviour
{
    /// <summary>
    /// No SaveKey is required on the object; without one, Save and Load do nothing.
    /// </summary>
    SaveKey id;

    [SerializeField]
    private List<StateSaverLoadingEvent> events = new List<StateSaverLoadingEvent>();

    private StateSaverStates state = new StateSaverStates();

    public SaveKey Id
    {
        get
        {
            if (id == null)
            {
                id = GetComponent<SaveKey>();
            }

            return id;
        }
    }

    public void AddState(string state)
    {
        // Adding an existing state does nothing, so each name appears once.
        if (this.state.States.Find(x => x == state) != null)
        {
            return;
        }

        this.state.States.Add(state);
    }

    public void RemoveState(string state)
    {
        // Removes every copy of the name.
        this.state.States.RemoveAll(x => x == state);
    }

    public void RemoveAllStates()
    {
        state.States.Clear();
    }

    protected IEnumerator WaitForDatabaseIsReady()
    {
        var wait = new WaitForEndOfFrame();
        while (!Singleton<ItemDatabase>.Instance.Ready)
        {
            yield return wait;
        }
    }

    IEnumerator Start()
    {
        yield return WaitForDatabaseIsReady();
        Load();
        // Subscribed only after loading, so a save made before Load keeps the stored states.
        EventManager.Instance.OnSaveGame += Save;
    }

    protected void OnDestroy()
    {
        EventManager.Instance.OnSaveGame -= Save;
    }

    public void Save()
    {
        if (Id == null)
        {
            return;
        }

        var data = JsonUtility.ToJson(state);

        PlayerSaveManager.AddSave(Id.Key + " states", data);
    }

    private void Load()
    {
        if (Id == null)
        {
            return;
        }

        string key = Id.Key + " states";
        if (PlayerSaveManager.HasKey(key))
        {
            var loadedState = PlayerSaveManager.LoadSave<string>(key);
            // Replaces any states added before loading with the stored set.
            state = JsonUtility.FromJson<StateSaverStates>(loadedState);

            for (int i = 0; i < state.States.Count; ++i)
            {
                // Only the first event with a matching name fires, and stored names with no event
                // are kept but trigger nothing. For example, stored "open" and "lit" with an event
                // only for "open" fire that one event once.
                var currentEvent = events.Find(x => x.StateName == state.States[i]);
                if (currentEvent != null)
                {
                    currentEvent.OnStateLoaded.Invoke();
                }
            }
        }
    }
}
