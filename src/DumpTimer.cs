/*
 * Destroys its GameObject once a random lifetime, drawn once in Start between minLifetime and
 * maxLifetime, runs out. SetLifetime must be called before Start for its values to apply, and Dump
 * calls it right after AddComponent.
 */
using UnityEngine;

public class DumpTimer : MonoBehaviour
{
	public float minLifetime = 10.0f;
	public float maxLifetime = 20.0f;

	private float myLifetime;

	public void SetLifetime (float lt)
    {
		minLifetime = lt;
		maxLifetime = lt;
	}
	
	public void SetLifetime (float min, float max)
    {
		minLifetime = min;
		maxLifetime = max;
	}

	// Use this for initialization
	void Start ()
    {
		// Equal minimum and maximum, as set by the single-value SetLifetime, give a fixed
		// lifetime.
		myLifetime = Random.Range(minLifetime, maxLifetime);
	}
	
	// Update is called once per frame
	void Update ()
    {
		myLifetime -= Time.deltaTime;
		// The check is strictly below zero, so destruction happens on the first frame after the
		// time is used up.
		if(myLifetime < 0)
		{
			Destroy(gameObject);
		}
	}
}
