/*
 * Moves the object's local position along a curve between a start vector and an end vector for pop
 * and unpop transitions, with separate forward and reverse settings. DoPop and DoUnpop stop any
 * running sequence and start a coroutine. The coroutine waits a sibling-staggered delay, then each
 * frame passes elapsed time over a fixed duration to SetPopping or SetUnpopping. The remaining
 * public methods capture, preview, mirror or swap the stored positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovementPopper2 : BasePopper {
	[Header("Forward Settings")]
	public AnimationCurve fwCurve;
	public float fwDelay = 0;
	public float fwChildDelay = 0;
	public bool fwInvertChildDelay;
	public Vector3 fwStart;
	public Vector3 fwEnd;
	public float fwDuration = 0;

	public bool onAwake;
	public bool onEnable;
	public bool skipFirst;

	[Buttons("Copy to Start", "FWCopy2Start", "Copy to End", "FWCopy2End")]
	public Nothing fwButtonsCopy;
	[Buttons("Load Start", "FWLoadStart", "Load End", "FWLoadEnd")]
	public Nothing fwButtonsLoad;
	[Buttons("Mirror from Reverse", "MirrorFromReverse")]
	public Nothing fwButtonsMirror;

	[Header("Reverse Settings")]
	public AnimationCurve rvCurve;
	public float rvDelay = 0;
	public float rvChildDelay = 0;
	public bool rvInvertChildDelay;
	public Vector3 rvStart;
	public Vector3 rvEnd;
	public float rvDuration = 0;

	[Buttons("Copy to Start", "RVCopy2Start", "Copy to End", "RVCopy2End")]
	public Nothing rvButtonsCopy;
	[Buttons("Load Start", "RVLoadStart", "Load End", "RVLoadEnd")]
	public Nothing rvButtonsLoad;
	[Buttons("Mirror from Forward", "MirrorFromForward")]
	public Nothing rvButtonsMirror;

	[Space(20)]
	[Buttons("Swap forward with backward", "Swap")]
	public Nothing swapButton;

	[Header("State")]
	[ReadOnly]public float time;

	/// <summary>
	/// The Copy methods store the current local position as a point, and the Load methods below do
	/// the reverse so a stored point can be previewed.
	/// </summary>
	public void FWCopy2Start(){
		fwStart = transform.localPosition;
	}
	public void FWCopy2End(){
		fwEnd = transform.localPosition;
	}
	public void RVCopy2Start(){
		rvStart = transform.localPosition;
	}
	public void RVCopy2End(){
		rvEnd = transform.localPosition;
	}
	public void FWLoadStart(){
		transform.localPosition = fwStart;
	}
	public void FWLoadEnd(){
		transform.localPosition = fwEnd;
	}
	public void RVLoadStart(){
		transform.localPosition = rvStart;
	}
	public void RVLoadEnd(){
		transform.localPosition = rvEnd;
	}

	/// <summary>
	/// Makes the forward path retrace the reverse path backwards, so popping ends where unpopping
	/// starts.
	/// </summary>
	public void MirrorFromReverse(){
		fwEnd = rvStart;
		fwStart = rvEnd;
	}

	public void MirrorFromForward(){
		rvEnd = fwStart;
		rvStart = fwEnd;
	}

	/// <summary>
	/// Exchanges the curve, delays, endpoints and duration between the two directions;
	/// fwInvertChildDelay and rvInvertChildDelay stay as they are.
	/// </summary>
	public void Swap(){
		AnimationCurve localRvCurve = rvCurve;
		float localRvDelay = rvDelay;
		float localRvChildDelay = rvChildDelay;
		Vector3 localRvStart = rvStart;
		Vector3 localRvEnd = rvEnd;
		float localRvDuration = rvDuration;
		rvCurve = fwCurve;
		rvDelay = fwDelay;
		rvChildDelay = fwChildDelay;
		rvStart = fwStart;
		rvEnd = fwEnd;
		rvDuration = fwDuration;
		fwCurve = localRvCurve;
		fwDelay = localRvDelay;
		fwChildDelay = localRvChildDelay;
		fwStart = localRvStart;
		fwEnd = localRvEnd;
		fwDuration = localRvDuration;
	}

	private void Awake() {
		if(onAwake && skipFirst){
			if(debug){
				Debug.Log("MovementPopper2.Awake(); Skipping first");
			}
			skipFirst = false;
			return;
		}
		if(onAwake){
			if(debug){
				Debug.Log("MovementPopper2.Awake(); On Awake!");
			}
			DoPop();
		}
	}

	private void OnEnable() {
		if(onEnable && skipFirst){
			if(debug){
				Debug.Log("MovementPopper2.OnEnable(); Skipping first");
			}
			skipFirst = false;
			return;
		}
		if(onEnable){
			if(debug){
				Debug.Log("MovementPopper2.OnEnable(); On Enable!");
			}
			DoPop();
		}
	}

	public override void DoPop() {
		if(debug){
			Debug.Log("MovementPopper2.DoPop()");
		}
		// Stopping first keeps a single sequence running, so a new pop cancels any pop or unpop
		// already in progress.
		StopAllCoroutines();
		StartCoroutine(popSequence());
	}

	public override void DoUnpop() {
		if(debug){
			Debug.Log("MovementPopper2.DoUnpop()");
		}
		StopAllCoroutines();
		StartCoroutine(unpopSequence());
	}

	public override void SetPopping(float percent){
		if(debug){
			Debug.Log("MovementPopper2.SetPopping("+percent+")");
		}
		if(debug){
			Debug.Log("    fwCurve.Evaluate(percent) = "+fwCurve.Evaluate(percent));
		}

		// The curve reshapes the linear time fraction before it picks a point between fwStart and
		// fwEnd.
		Vector3 v = fwStart.lerp(fwEnd, fwCurve.Evaluate(percent));
		if(debug){
			Debug.Log("    fwStart.lerp(fwEnd, fwCurve.Evaluate(modifiedPercent)) = "+v);
		}
		transform.localPosition = v;
	}

	public override void SetUnpopping(float percent){
		if(debug){
			Debug.Log("MovementPopper2.SetUnpopping("+percent+")");
		}
		Vector3 v = rvStart.lerp(rvEnd, rvCurve.Evaluate(percent));
		transform.localPosition = v;
	}

	private IEnumerator popSequence(){
		if(debug){
			Debug.Log("MovementPopper2.popSequence(); Start. Setting popping to initial "+0);
		}
		SetPopping(0);
		float delay = fwDelay;
		// Inverting counts from the far end and needs a parent: with 4 children, index 0 waits 4
		// child delays and index 3 waits 1, so the last child moves first.
		if(fwInvertChildDelay){
			delay += (transform.parent.childCount - transform.GetSiblingIndex()) * fwChildDelay;
		}else{
			delay += transform.GetSiblingIndex() * fwChildDelay;
		}
		yield return new WaitForSeconds(delay);
		if(debug){
			Debug.Log("MovementPopper2.popSequence(); After start delay");
		}
		time = 0;
		// Time is checked before it advances, so the final SetPopping gets a fraction above 1,
		// such as 1.2 when fwDuration is 0.5 and frames take 0.2 seconds.
		while(time <= fwDuration){
			time += Time.deltaTime;
			if(debug){
				Debug.Log("MovementPopper2.popSequence(); In loop, setting time: "+time);
			}
			SetPopping(time / fwDuration);
			yield return null;
		}
	}

	/// <summary>
	/// Unlike popSequence, no starting pose is set, so the object stays where it is during the
	/// delay and first jumps to near rvStart on the first frame of the loop.
	/// </summary>
	private IEnumerator unpopSequence(){
		if(debug){
			Debug.Log("MovementPopper2.unpopSequence(); Start. NOT setting unpopping to initial "+0);
		}
		float delay = rvDelay;
		if(rvInvertChildDelay){
			delay += (transform.parent.childCount - transform.GetSiblingIndex()) * rvChildDelay;
		}else{
			delay += transform.GetSiblingIndex() * rvChildDelay;
		}
		yield return new WaitForSeconds(delay);
		if(debug){
			Debug.Log("MovementPopper2.unpopSequence(); After start delay");
		}
		// Counts down from rvDuration, so (rvDuration - time) / rvDuration rises from about 0 to
		// just over 1: 0.4, 0.8, 1.2 when rvDuration is 0.5 and frames take 0.2 seconds.
		time = rvDuration;
		while(time >= 0){
			time -= Time.deltaTime;
			if(debug){
				Debug.Log("MovementPopper2.unpopSequence(); In loop, setting time: "+time);
			}
			SetUnpopping((rvDuration - time) / rvDuration);
			yield return null;
		}
	}
}
