/*
 * Scales the object between two stored local scales in each BaseLooper cycle, shaping the cycle
 * fraction with scaleCurve; Write and Load capture or preview the scales.
 */
using UnityEngine;

public class ScaleLooper : BaseLooper {
	[Header("Scale")]
	public Vector3 scaleStart;
	public Vector3 scaleEnd;
	public AnimationCurve scaleCurve;

	[Buttons("Write Start", "WriteStart", "Write End", "WriteEnd")]
	public Nothing scaleSetBtns;
	[Buttons("Load Start", "LoadStart", "Load End", "LoadEnd")]
	public Nothing scaleGetBtns;

	public void WriteStart(){
		scaleStart = transform.localScale;
	}

	public void WriteEnd(){
		scaleEnd = transform.localScale;
	}

	public void LoadStart(){
		transform.localScale = scaleStart;
	}
	
	public void LoadEnd(){
		transform.localScale = scaleEnd;
	}

	public override void OnUpdate(float time){
		// For example, start (1,1,1), end (2,2,2) and a curve value of 0.25 give (1.25,1.25,1.25);
		// the empty OnStart and OnEnd leave nothing to set up or restore.
		transform.localScale = scaleStart + (scaleEnd - scaleStart) * scaleCurve.Evaluate(time);
	}
	
	public override void OnStart(){

	}
	
	public override void OnEnd(){

	}
}
