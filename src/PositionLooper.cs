/*
 * Moves the object between two stored local positions in each BaseLooper cycle, shaping the cycle
 * fraction with movementCurve; Write and Load capture or preview those positions.
 */
using UnityEngine;

public class PositionLooper : BaseLooper {
	[Header("Position")]
	public Vector3 positionStart;
	public Vector3 positionEnd;
	public AnimationCurve movementCurve;

	[Buttons("Write Start", "WriteStart", "Write End", "WriteEnd")]
	public Nothing positionSetBtns;
	[Buttons("Load Start", "LoadStart", "Load End", "LoadEnd")]
	public Nothing positionGetBtns;

	public void WriteStart(){
		positionStart = transform.localPosition;
	}

	public void WriteEnd(){
		positionEnd = transform.localPosition;
	}

	public void LoadStart(){
		transform.localPosition = positionStart;
	}

	public void LoadEnd(){
		transform.localPosition = positionEnd;
	}

	public override void OnUpdate(float time){
		// For example, start (0,0,0), end (0,2,0) and a curve value of 0.5 give (0,1,0);
		// FullStop's OnUpdate(0) puts the object back at the curve's value for 0.
		transform.localPosition = positionStart + (positionEnd - positionStart) * movementCurve.Evaluate(time);
	}
	
	public override void OnStart(){

	}
	
	public override void OnEnd(){

	}
}
