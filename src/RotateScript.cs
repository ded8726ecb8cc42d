/*
 * Sets the rotation to time times speed degrees about axis, replacing any other rotation every
 * frame.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour {
	[ReadOnly]
	public float time;
	public Vector3 axis = Vector3.forward;
	[Unit("degrees/s")]
	public float speed = 120.0f;
	void Start () {
	
	}

	void Update () {
		time += Time.deltaTime;
		transform.rotation = Quaternion.AngleAxis(time * speed, axis);
	}
}
