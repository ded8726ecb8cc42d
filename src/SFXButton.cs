using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a random clip when the pointer comes over this object, delayed by its sibling position.
/// </summary>
public class SFXButton : MonoBehaviour
{
	[Header("Forward Settings")]
	public float fwDelay;
	public float fwChildDelay;
	public bool fwRandomPitch;
	public List<AudioClip> fwClips;
	[Range(0,1)]
	public float fwVolume = 1;

	void OnMouseEnter()
	{
		Debug.Log("button!");
		// Restarts the timer so repeated hovering plays one sound, not a backlog.
		StopAllCoroutines();
		StartCoroutine(popSequence());
	}

	IEnumerator popSequence()
	{
		// Siblings are staggered, for example index 3 with child delay 0.1 adds 0.3 seconds.
		float delay = fwDelay + transform.GetSiblingIndex() * fwChildDelay;
		yield return new WaitForSeconds(delay);

		if(fwRandomPitch) SFXManager.PlayPitchyRandom(fwClips, fwVolume);
		else SFXManager.PlayRandom(fwClips, fwVolume, 1, 0);
	}
}
