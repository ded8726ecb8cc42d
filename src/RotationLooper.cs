/*
 * Rotates the object between two stored sets of local Euler angles in each BaseLooper cycle,
 * shaping the cycle fraction with rotationCurve; Write and Load capture or preview the angles.
 */
using UnityEngine;

public class RotationLooper : BaseLooper {
	[Header("Rotation")]
	public Vector3 rotationStart;
	public Vector3 rotationEnd;
	public AnimationCurve rotationCurve;

	[Buttons("Write Start", "WriteStart", "Write End", "WriteEnd")]
	public Nothing rotationSetBtns;
	[Buttons("Load Start", "LoadStart", "Load End", "LoadEnd")]
	public Nothing rotationGetBtns;

	public void WriteStart(){
		rotationStart = transform.localEulerAngles;
	}

	public void WriteEnd(){
		rotationEnd = transform.localEulerAngles;
	}

	public void LoadStart(){
		transform.localEulerAngles = rotationStart;
	}

	public void LoadEnd(){
		transform.localEulerAngles = rotationEnd;
	}

	public override void OnUpdate(float time){
		// Angles blend per component, so a start of 350 and an end of 10 on one axis turn 340
		// degrees back through 180 rather than 20 forward.
		transform.localEulerAngles = rotationStart + (rotationEnd - rotationStart) * rotationCurve.Evaluate(time);
	}
	
	public override void OnStart(){

	}
	
	public override void OnEnd(){

	}
}
