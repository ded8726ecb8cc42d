/*
 * Moves the object's local position from positionStart toward positionEnd, following a curve of
 * the time since enabling multiplied by speed.
 */
using UnityEngine;

public class Interpolator : MonoBehaviour {
	public AnimationCurve positionCurve;
	public Vector3 positionStart;
	public Vector3 positionEnd;
	public float speed = 1;
	private float startTime;
	private void OnEnable(){
		startTime = Time.time;
		Update();
	}

	private void Update(){
		float percent = positionCurve.Evaluate((Time.time - startTime) * speed);
		// The blend is not clamped, so curve values above 1 carry the object past positionEnd;
		// with speed 2, curve time 1 is reached after half a second.
		transform.localPosition = positionStart * (1 - percent) + positionEnd * percent;
	}
}
