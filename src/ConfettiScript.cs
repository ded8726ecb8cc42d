/*
 * Returns the object to Pool once the particle system's duration, set by Initialize, elapses.
 */
using UnityEngine;

[RequireComponent(typeof(PoolableObject))]
public class ConfettiScript : MonoBehaviour {

	float timeLeft;

	public void Initialize () {
		timeLeft = GetComponent<ParticleSystem>().main.duration;
	}
	
	void Update () {
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) Pool.put(gameObject);
	}

	
}
