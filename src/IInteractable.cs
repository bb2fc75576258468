/*
 * Contract for objects that begin an interaction through one parameterless call.
 */
using UnityEngine;

public interface IInteractable {
	void StartInteraction();
}
