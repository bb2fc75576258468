using System;
using UnityEngine;

public class PlayerEyes
{
    private Player player;
    private float distance;
    private LayerMask blockingMask;
    private LayerMask itemMask;

    public PlayerEyes(Player player, float distance, LayerMask blockingMask, LayerMask itemMask)
    {
        this.player = player;
        this.distance = distance;
        this.blockingMask = blockingMask;
        this.itemMask = itemMask;
    }

    public InteractionObject GetLookItem()
    {
        throw new NotImplementedException();
    }

    public void AddInteractionObject(Collider other, Collider trigger)
    {
        throw new NotImplementedException();
    }

    public void RemoveInteractionObject(Collider other, Collider trigger)
    {
        throw new NotImplementedException();
    }

    public void UpdateLookItem(InteractionObject obj)
    {
        throw new NotImplementedException();
    }
}
