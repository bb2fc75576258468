/*
 * Turns its collider into an Ignore Raycast trigger and forwards player-layer enters and exits to
 * EventManager, passing the other collider and its own trigger. It tracks the players currently
 * inside, and when it is destroyed it raises an exit for each one so listeners see them leave.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used to check if one object is seen by enemy
/// Holds event, so we don't have to check that much code
/// </summary>
[RequireComponent(typeof(Collider))]
public class ViewField : MonoBehaviour
{
    Collider trigger;
    List<Collider> player = new List<Collider>();

    public Collider Trigger
    {
        get
        {
            return trigger;
        }
    }

    void Awake()
    {
        trigger = GetComponent<Collider>();

        // Set at runtime whatever the object was configured with, so contacts arrive as trigger
        // events and default raycasts pass through this volume.
        if (!trigger.isTrigger)
            trigger.isTrigger = true;
        if (gameObject.layer != LayerHelper.IGNORERAYCAST)
            gameObject.layer = LayerHelper.IGNORERAYCAST;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerHelper.PLAYERLAYER)
        {
            if(EventManager.Instance.OnViewFieldEnter != null)
                EventManager.Instance.OnViewFieldEnter(other, trigger);

            // Added after the event fires; a collider that enters twice is listed twice, and each
            // exit removes one entry.
            player.Add(other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerHelper.PLAYERLAYER)
        {
            if (EventManager.Instance.OnViewFieldExit != null)
                EventManager.Instance.OnViewFieldExit(other, trigger);

            player.Remove(other);
        }
    }

    void OnDestroy()
    {
        if(player.Count > 0)
        {
            foreach (Collider c in player)
            {
                if (EventManager.Instance.OnViewFieldExit != null)
                    EventManager.Instance.OnViewFieldExit(c, trigger);
            }
        }
    }
}
