/*
 * Fires UnityEvents instead of animating. After a sibling-staggered delay, the pop sequence raises
 * fwEventStart, waits fwDuration and raises fwEventEnd; unpopping does the same with the rv
 * events. SetPopping and SetUnpopping react only to exactly 0 or 1, so the base PopStart and
 * PopEnd map straight to the start and end events, and any other percent does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class EventsPopper : BasePopper 
{
	[Header("Forward Settings")]
	public float fwDelay = 0f;
	public float fwChildDelay;
	public UnityEvent fwEventStart;
	public UnityEvent fwEventEnd;
	public float fwDuration;

	public bool onAwake;
	public bool onEnable;
	public bool skipFirst;

	[Header("Reverse Settings")]
	public float rvDelay = 0f;
	public float rvChildDelay;
	public UnityEvent rvEventStart;
	public UnityEvent rvEventEnd;
	public float rvDuration;

	[Header("State")]
	[ReadOnly]
	public float time;

	#region Unity Methods
	void Awake()
	{
		if (this.onAwake)
		{
			// skipFirst is used up only when this hook is enabled, so with onAwake off it stays
			// available for OnEnable.
			if (skipFirst)
			{
				skipFirst = false;
				return;
			}
			// Goes through the base Pop, so blockers, labels and toggle state can stop it, and
			// state becomes Popped.
			Pop();
		}
	}

	void OnEnable()
	{
		if (this.onEnable)
		{
			if (skipFirst)
			{
				skipFirst = false;
				return;
			}
			Pop();
		}
	}
	#endregion

	#region Abstract Methods
	public override void DoPop()
	{
		StopAllCoroutines();
		StartCoroutine(popSequence());
	}

	public override void DoUnpop()
	{
		StopAllCoroutines();
		StartCoroutine(unpopSequence());
	}

	public override void SetPopping(float percent)
	{
		if(debug)
			Debug.Log(name + ".SetPopping("+percent+")");
		if (percent == 0f)
		{
			if(debug)
				Debug.Log(name + " invoking Forward Event Start");
			fwEventStart.Invoke();
		}
		else if (percent == 1f)
		{
			if(debug)
				Debug.Log(name + " invoking Forward Event End");
			fwEventEnd.Invoke();
		}
	}

	public override void SetUnpopping(float percent)
	{
		if(debug)
			Debug.Log(name + ".SetUnpopping("+percent+")");
		if (percent == 0f)
		{
			if(debug)
				Debug.Log(name + " invoking Reverse Event Start");
			rvEventStart.Invoke();
		}
		else if (percent == 1f)
		{
			if(debug)
				Debug.Log(name + " invoking Reverse Event End");
			rvEventEnd.Invoke();
		}
	}
	#endregion

	#region Helper Methods
	IEnumerator popSequence()
	{
		// Example: fwDelay 0.2 and fwChildDelay 0.1 make the third sibling (index 2) wait 0.4
		// seconds.
		var delay = fwDelay + transform.GetSiblingIndex() * fwChildDelay;
		yield return new WaitForSeconds(delay);
		SetPopping(0f);
		yield return new WaitForSeconds(fwDuration);
		SetPopping(1f);
	}

	IEnumerator unpopSequence()
	{
		var delay = rvDelay + transform.GetSiblingIndex() * rvChildDelay;
		yield return new WaitForSeconds(delay);
		SetUnpopping(0f);
		yield return new WaitForSeconds(rvDuration);
		SetUnpopping(1f);
	}
	#endregion
}
