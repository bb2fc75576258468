using System.IO;
using UnityEngine;

/// <summary>
/// Creates objects from the prefabs under Resources, by the paths the item database gives
/// (e.g. "Items/Can.prefab").
/// </summary>
public class ObjectManager
{
    static readonly ObjectManager instance = new ObjectManager();
    public static ObjectManager Instance
    {
        get { return instance; }
    }

    private Object[] prefabs;

    /// <summary>
    /// Loads every prefab once, so the first GetObject does not wait for it.
    /// </summary>
    public void PreLoad()
    {
        prefabs = Resources.LoadAll(string.Empty, typeof(GameObject));
    }

    public GameObject GetObject(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(Path.ChangeExtension(path, null));
        return prefab == null ? null : Object.Instantiate(prefab);
    }
}
