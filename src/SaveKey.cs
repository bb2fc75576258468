/*
 * Gives a scene object a save key made from the active scene's path and a stored index.
 * SetUniqueID moves the index past all others when another SaveKey already uses it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class SaveKey : MonoBehaviour
{
    [SerializeField, HideInInspector]
    private int itemIndex;
    private int index = -1;

    public string Key
    {
        get
        {
            return string.Format("Scene {0} item {1}", SceneManager.GetActiveScene().path, itemIndex);
        }
    }

    public void SetUniqueID()
    {
        int newIndex = 0;

        var items = FindObjectsOfType<SaveKey>();

        // Returns when no SaveKey that was found has this index, as when this object itself is not
        // among those found.
        if (Array.Find(items, x => x.itemIndex == itemIndex) == null)
        {
            return;
        }

        if (items.Length > 0)
        {
            var duplicate = Array.Find(items, x => x.itemIndex == itemIndex && x != this);
            if (duplicate == null)
            {
                return;
            }

            Array.Sort(items, (x, y) => x.itemIndex - y.itemIndex);
            // Example: indices 0, 1 and 4 plus this object's duplicate 1 give 5.
            newIndex = items[items.Length - 1].itemIndex + 1;
        }

        itemIndex = newIndex;
    }
}
