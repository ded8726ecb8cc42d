using UnityEngine;

[RequireComponent(typeof(PoolableObject))]
public class ConfettiScript : MonoBehaviour {

	float todo;

	public void Initialize () {
		// The countdown starts from the particle system's main duration, so confetti returns to
		// the pool after one cycle.
		todo = GetComponent<ParticleSystem>().main.duration;
	}
	
	void Update () {
		todo -= Time.deltaTime;
		if (todo <= 0) Pool.put(gameObject);
	}

	
}
