/*
 * Contract for things a Player can use: a permission check, the use call, and getters for a sprite
 * and a name.
 */
using UnityEngine;

public interface InteractionObject {
	void OnUse(Player player);
    Sprite GetSprite { get; }
    string GetName { get; }
    bool CanInteract(Player player);
}
