using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player can use: the object the camera looks at within the distance (not behind a
/// blocking layer), else the last one whose view field the player stands in. Every change is
/// announced through EventManager.OnGetInteractionObject.
/// </summary>
public class PlayerEyes
{
    private Player player;
    private float distance;
    private LayerMask blockingMask;
    private LayerMask itemMask;

    private readonly List<InteractionObject> inView = new List<InteractionObject>();
    private InteractionObject lookItem;

    public PlayerEyes(Player player, float distance, LayerMask blockingMask, LayerMask itemMask)
    {
        this.player = player;
        this.distance = distance;
        this.blockingMask = blockingMask;
        this.itemMask = itemMask;
        // On the camera, so the player's StopAllCoroutines at death leaves it running.
        player.FPCamera.StartCoroutine(Watch());
    }

    private IEnumerator Watch()
    {
        while (true)
        {
            InteractionObject look = GetLookItem();
            if (look != lookItem)
                SetLookItem(look);
            yield return null;
        }
    }

    private void SetLookItem(InteractionObject look)
    {
        lookItem = look;
        if (EventManager.Instance.OnGetInteractionObject != null)
            EventManager.Instance.OnGetInteractionObject(look);
    }

    public InteractionObject GetLookItem()
    {
        Transform eye = player.FPCamera.transform;
        RaycastHit hit;
        if (Physics.Raycast(eye.position, eye.forward, out hit, distance, itemMask | blockingMask) && (itemMask & 1 << hit.collider.gameObject.layer) != 0)
        {
            InteractionObject look = hit.collider.GetComponentInParent<InteractionObject>();
            if (look != null && look.CanInteract(player))
                return look;
        }
        return inView.FindLast(x => x.CanInteract(player));
    }

    public void AddInteractionObject(Collider other, Collider trigger)
    {
        InteractionObject obj = trigger.GetComponentInParent<InteractionObject>();
        if (obj != null)
            inView.Add(obj);
    }

    public void RemoveInteractionObject(Collider other, Collider trigger)
    {
        InteractionObject obj = trigger.GetComponentInParent<InteractionObject>();
        if (obj != null)
            UpdateLookItem(obj);
    }

    /// <summary>
    /// The object is gone (a pick-up taken, a view field left).
    /// </summary>
    public void UpdateLookItem(InteractionObject obj)
    {
        inView.Remove(obj);
        if (obj == lookItem)
            SetLookItem(null);
    }
}
