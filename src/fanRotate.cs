/*
 * Spins the object each frame by rotationSpeed degrees per second around each of its local axes.
 */
using UnityEngine;

public class fanRotate : MonoBehaviour {
	public Vector3 rotationSpeed = new Vector3(0, 0, 0);
	
	void Update () {
		transform.Rotate(rotationSpeed * Time.deltaTime);
	}
}
