/*
 * Passes BaseLooper's cycle-start and final-end callbacks on to the onStart and onEnd UnityEvents;
 * per-frame updates do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventLooper : BaseLooper {
	[Header("Event")]
	public UnityEvent onStart;
	public UnityEvent onEnd;

	public override void OnUpdate(float time){

	}
	
	public override void OnStart(){
		onStart.Invoke();
	}
	
	public override void OnEnd(){
		onEnd.Invoke();
	}
}
