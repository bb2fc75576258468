/*
 * Stops the particle system and its children effectDuration seconds after each enable, only once,
 * and also disables any CFX_Demo_Translate on the object; a duration of zero or less never stops
 * it.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {
	public float effectDuration = 2.5f;
	private float timeLeft;

	void OnEnable()
	{
		timeLeft = effectDuration;
	}
	
	void Update () {
		if (timeLeft > 0)
		{
			timeLeft = timeLeft - Time.deltaTime;
			if (timeLeft <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate demo = gameObject.GetComponent<CFX_Demo_Translate>();
				if(demo != null)
					demo.enabled = false;
			}
		}
	}
}
