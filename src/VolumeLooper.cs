/*
 * Drives audioSource volume in each BaseLooper cycle from a curve-shaped blend of volumeStart and
 * volumeEnd, scaled by modifier.
 */
using UnityEngine;

public class VolumeLooper : BaseLooper {
	public float volumeStart;
	public float volumeEnd;
	public AnimationCurve volumeCurve;
	[Header("Reference")]
	public AudioSource audioSource;
	[Header("Volume")]
	public float modifier = 1;

	public override void OnUpdate(float time){
		// For example, start 0, end 1, a curve value of 0.5 and modifier 0.5 give 0.25.
		audioSource.volume = modifier * (volumeStart + (volumeEnd - volumeStart) * volumeCurve.Evaluate(time));
	}
	
	public override void OnStart(){

	}
	
	public override void OnEnd(){

	}
}
