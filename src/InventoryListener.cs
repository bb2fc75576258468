/*
 * Forwards inventory changes to the world state machine as global events named "Added_" or
 * "Removed_" plus the item's prefab name. Drops and removals raise the same "Removed_" event.
 */
using WorldMachine;
using UnityEngine;

public class InventoryListener : MonoBehaviour {

    void OnEnable()
    {
        Inventory.OnAddItem += OnAddItem;
        Inventory.OnDropItem += OnRemoveItem;
        Inventory.OnRemoveItem += OnRemoveItem;
    }

    /// <summary>
    /// Unsubscribing here keeps a disabled or destroyed listener from still receiving inventory
    /// events.
    /// </summary>
    void OnDisable()
    {
        Inventory.OnAddItem -= OnAddItem;
        Inventory.OnDropItem -= OnRemoveItem;
        Inventory.OnRemoveItem -= OnRemoveItem;
    }

    void OnAddItem(BaseItem item)
    {
        WorldMachine.StateMachine.InvokeEventGlobal("Added_" + item.PrefabName);
    }

    void OnRemoveItem(BaseItem item)
    {
        WorldMachine.StateMachine.InvokeEventGlobal("Removed_" + item.PrefabName);
    }
}
