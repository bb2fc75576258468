/*
 * Persists an object's world position and rotation as JSON through PlayerSaveManager, under a key
 * built from its UniqueId. Start waits until the ItemDatabase reports ready, restores any saved
 * transform and then registers Save with the game-wide save event. OnDestroy removes that
 * registration again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plain serializable holder, so JsonUtility can write the two values as one JSON object.
/// </summary>
[System.Serializable]
public class TransformData
{
    public Vector3 position;
    public Quaternion rotation;
}

[RequireComponent(typeof(UniqueId))]
public class PositionSaver : MonoBehaviour
{
    UniqueId id;

    public UniqueId Id
    {
        get
        {
            if (id == null)
            {
                id = GetComponent<UniqueId>();
            }

            return id;
        }
    }

    protected IEnumerator WaitForDatabaseIsReady()
    {
        var wait = new WaitForEndOfFrame();
        // Checks once per frame, at the end of the frame, until the database is ready.
        while (!Singleton<ItemDatabase>.Instance.Ready)
        {
            yield return wait;
        }
    }

    IEnumerator Start()
    {
        yield return WaitForDatabaseIsReady();
        Load();
        // Subscribes only after loading, so a save made while the database is still loading keeps
        // the stored transform.
        EventManager.Instance.OnSaveGame += Save;
    }

    protected void OnDestroy()
    {
        // If the object is destroyed before Start finished loading, Save was never added and this
        // removal leaves the event unchanged.
        EventManager.Instance.OnSaveGame -= Save;
    }

    public void Save()
    {
        if (Id == null)
        {
            return;
        }

        var transformData = new TransformData
        {
            position = this.transform.position,
            rotation = this.transform.rotation
        };
        var data = JsonUtility.ToJson(transformData);

        PlayerSaveManager.AddSave(Id.Key + " world position", data);
    }

    private void Load()
    {
        if (Id == null)
        {
            return;
        }

        string key = Id.Key + " world position";
        // Objects with no stored entry keep their placement from the scene.
        if (PlayerSaveManager.HasKey(key))
        {
            var jsonString = PlayerSaveManager.LoadSave<string>(key);
            var transformData = JsonUtility.FromJson<TransformData>(jsonString);

            this.transform.position = transformData.position;
            this.transform.rotation = transformData.rotation;
        }
    }
}
