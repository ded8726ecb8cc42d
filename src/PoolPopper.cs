/*
 * Returns toPool to Pool after an unpop: the coroutine waits the staggered delay plus rvDuration
 * and then calls Pool.put, while popping does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolPopper : BasePopper {
	[Header("Reverse Settings")]
	public float rvDelay = 0;
	public float rvChildDelay = 0;
	public float rvDuration = 0;

	public GameObject toPool;

	private IEnumerator unpopSequence(){
		float delay = rvDelay + transform.GetSiblingIndex() * rvChildDelay;
		yield return new WaitForSeconds(delay);
		yield return new WaitForSeconds(rvDuration);
		Pool.put(toPool);
	}
	public override void DoPop(){}
	public override void DoUnpop(){
		StopAllCoroutines();
		StartCoroutine(unpopSequence());
	}
	public override void SetPopping(float percent){}
	public override void SetUnpopping(float percent){
		Debug.Log("SetUnpopping "+percent);
		// Apart from the coroutine, any caller that passes a fraction of 1 or more also hands
		// toPool to Pool.put here.
		if(percent >= 1){
			Pool.put(toPool);
		}
	}
}
