/*
 * Each LateUpdate, and each gizmo draw while selected, passes (localPosition.x - positionXstart) *
 * positionXspeed to setz; for example x 3, start 1 and speed 10 give 20.
 */
using UnityEngine;

public class PositionalRotation : MonoBehaviour {
	public float positionXstart;
	public float positionXspeed;

	private void LateUpdate(){
		transform.localEulerAngles = transform.localEulerAngles.setz((transform.localPosition.x - positionXstart) * positionXspeed);
	}

	private void OnDrawGizmosSelected(){
		LateUpdate();
	}
}
