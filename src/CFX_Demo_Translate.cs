/*
 * Gives the object a random starting local rotation, filtered per axis by rotation, then moves it
 * each frame along its local axis at speed units per second.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour {
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	public float speed = 30.0f;
	public bool gravity = false;
	private Vector3 dir;

	void Start()
	{
		dir = new Vector3(Random.Range(0.0f,360.0f), Random.Range(0.0f,360.0f) , Random.Range(0.0f,360.0f) );
		// Scale multiplies component by component, so a zero in rotation keeps that angle at zero;
		// the default forward keeps only z, e.g. (120, 40, 200) becomes (0, 0, 200).
		dir.Scale( rotation );
		transform.localEulerAngles = dir;
	}
	
	void Update () {
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
