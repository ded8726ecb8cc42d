/*
 * Turns a list of GameObjects on one by one when popping and off one by one when unpopping.
 * objects, fwObjectDelay and rvObjectDelay are parallel lists indexed together, so each delay list
 * needs at least objects.Count entries; InitObjectDelays makes their lengths equal. Each delay is
 * the wait before that object switches, counted from the previous object. The coroutines use it as
 * a wait, and SetPopping and SetUnpopping map a percent to a point on the summed timeline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnablerPopper2 : BasePopper
{
	#region Fields
	[Header("Forward")]
	public float fwDelay = 0f;
	public float fwChildDelay;
	public bool onAwake;
	public bool onEnable;
	public bool skipFirst;
	[Header("Backward")]
	public float rvDelay = 0f;
	public float rvChildDelay;
	public float rvDuration = 0f;

	//So many lists, I hate it :( 
	public List<GameObject> objects = new List<GameObject>();
	public List<float> fwObjectDelay = new List<float>();
	public List<float> rvObjectDelay = new List<float>();
	#endregion

	#region Helper Methods
	[Buttons("Insert Children", "InsertChildren", "Init Object Delays", "InitObjectDelays")]
	public Nothing helperButtons;
	/// <summary>
	/// Adds each direct child through AddUnique, then resizes the delay lists to match.
	/// </summary>
	public void InsertChildren()
	{
		foreach (Transform c in transform)
			this.objects.AddUnique(c.gameObject);
		InitObjectDelays();
	}

	public void InitObjectDelays()
	{
		// New entries get delay 0; surplus entries are removed through RemoveAtLooped(-1) until
		// the counts match.
		while (fwObjectDelay.Count < objects.Count)
			fwObjectDelay.Add(0f);
		while (rvObjectDelay.Count < objects.Count)
			rvObjectDelay.Add(0f);

		while (fwObjectDelay.Count > objects.Count)
			fwObjectDelay.RemoveAtLooped(-1);
		while (rvObjectDelay.Count > objects.Count)
			rvObjectDelay.RemoveAtLooped(-1);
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

	static ListExtension.FloatGetter<float> fwDelayGetter = (a) => { return a; };
	public override void SetPopping(float percent)
	{
		// Example: delays 0, 1, 1 sum to 2. Percent 0.5 gives limit 1, so the first two objects
		// (cumulative 0 and 1) activate and the loop stops at the third (cumulative 2). Objects
		// already active are left alone.
		float limit = percent * fwObjectDelay.Sum(fwDelayGetter);
		float time = 0f;
		for (int i = 0; i < objects.Count; i++)
		{
			time += fwObjectDelay[i];
			if (time > limit)
				return;

			if (!objects[i].activeSelf)
				objects[i].SetActive(true);
		}
	}

	static ListExtension.FloatGetter<float> rvDelayGetter = (a) => { return a; };
	public override void SetUnpopping(float percent)
	{
		float limit = percent * rvObjectDelay.Sum(rvDelayGetter);
		float time = 0f;
		for (int i = 0; i < objects.Count; i++)
		{
			time += rvObjectDelay[i];
			if (time > limit)
				return;

			if (objects[i].activeSelf)
				objects[i].SetActive(false);
		}
	}
	#endregion

	#region Specific Stuff
	IEnumerator popSequence()
	{
		// Siblings are staggered: fwDelay, plus fwChildDelay for each sibling before this one.
		yield return new WaitForSeconds(fwDelay + fwChildDelay * transform.GetSiblingIndex());
		for (int i = 0; i < objects.Count; i++)
		{
			// A zero delay skips the wait, so consecutive objects switch on in the same frame.
			if (fwObjectDelay[i] > 0f)
				yield return new WaitForSeconds(fwObjectDelay[i]);
			objects[i].SetActive(true);
		}
	}

	IEnumerator unpopSequence()
	{
		// rvDuration is added to the initial wait, unlike in the forward sequence.
		yield return new WaitForSeconds(rvDelay + rvChildDelay * transform.GetSiblingIndex() + rvDuration);
		for (int i = 0; i < objects.Count; i++)
		{
			if (rvObjectDelay[i] > 0f)
				yield return new WaitForSeconds(rvObjectDelay[i]);
			objects[i].SetActive(false);
		}
	}
	#endregion
}
