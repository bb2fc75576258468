using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items lying in a scene: built from the database when the scene opens, written back when it
/// is saved or left.
/// </summary>
public class PickUpManager
{
    static readonly PickUpManager instance = new PickUpManager();
    public static PickUpManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Writes the live pick-ups: a picked one is gone, a dropped one is added.
    /// </summary>
    public IEnumerator SavePickUpItems(string sceneName)
    {
        List<PickUpItemData> pickUps = new List<PickUpItemData>();
        foreach (PickUpItem pickUp in Object.FindObjectsOfType<PickUpItem>())
        {
            Vector3 position = pickUp.transform.position;
            Quaternion rotation = pickUp.transform.rotation;
            pickUps.Add(new PickUpItemData(pickUp.Id, position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w, pickUp.Item));
        }
        SQLite.Instance.SavePickUps(sceneName, pickUps);
        yield break;
    }

    public IEnumerator CreatePickUpItems(string sceneName)
    {
        foreach (PickUpItemData data in SQLite.Instance.GetPickUps(sceneName))
        {
            GameObject pickUp = ObjectManager.Instance.GetObject(data.Item.PickUpPath);
            pickUp.transform.position = data.Position;
            pickUp.transform.rotation = data.Rotation;
            pickUp.GetComponent<PickUpItem>().Initialize(data.Id, data.Item);
        }
        yield break;
    }

    public IEnumerator RemovePickUpItems(string sceneName)
    {
        yield return SavePickUpItems(sceneName);
        foreach (PickUpItem pickUp in Object.FindObjectsOfType<PickUpItem>())
        {
            Object.Destroy(pickUp.gameObject);
        }
    }

    /// <summary>
    /// A new pick-up for a dropped item; null when its pick-up prefab is unknown.
    /// </summary>
    public PickUpItem GetPickUp(BaseItem item)
    {
        GameObject pickUp = ObjectManager.Instance.GetObject(item.PickUpPath);
        if (pickUp == null)
        {
            return null;
        }
        PickUpItem pickUpItem = pickUp.GetComponent<PickUpItem>();
        pickUpItem.Initialize(item);
        return pickUpItem;
    }
}
