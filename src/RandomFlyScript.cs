/*
 * Makes an object wobble around the local position, Euler rotation and scale it has when enabled.
 * Each axis offset is one sine plus two cosines at fixed frequency ratios, so it stays within -3
 * to 3 before being multiplied by effect and by that channel's scale vector. Nine random phase
 * offsets keep the axes and objects out of step. OnEnable captures the start values, phases and
 * active channels before Update uses them.
 */
using UnityEngine;
using System.Collections;

public class RandomFlyScript : MonoBehaviour {

	/// <summary>
	/// Set in OnEnable from whether each scale vector is nonzero; a zero vector leaves that channel
	/// unwritten, and later inspector changes only take effect after the object is enabled again.
	/// </summary>
	bool positionEnabled;
	bool rotationEnabled;
	bool scaleEnabled;

	/// <summary>
	/// Multiplies the angular rate, so larger values oscillate faster.
	/// </summary>
	public float period = 1.0f;
	public float effect = 1.0f;
	public Vector3 positionScale = Vector3.zero;
	public Vector3 rotationScale = Vector3.zero;
	public Vector3 scaleScale = Vector3.zero;

	float timeOffsetPx;
	float timeOffsetPy;
	float timeOffsetPz;
	float timeOffsetRx;
	float timeOffsetRy;
	float timeOffsetRz;
	float timeOffsetSx;
	float timeOffsetSy;
	float timeOffsetSz;

	Vector3 startPosition;
	Vector3 startRotation;
	Vector3 startScale;

	float time;
	/// <summary>
	/// Stops time from advancing, which freezes the motion; Update still rewrites the enabled
	/// channels every frame.
	/// </summary>
	public bool paused;

	void OnEnable() {
		// Starts from the current game time, so the phase also depends on when the object was
		// enabled.
		time = Time.time;
		positionEnabled = positionScale != Vector3.zero;
		rotationEnabled = rotationScale != Vector3.zero;
		scaleEnabled = scaleScale != Vector3.zero;
		startPosition = transform.localPosition;
		startRotation = transform.localEulerAngles;
		startScale = transform.localScale;

		timeOffsetPx = Randomg.Range (0f, 10f);
		timeOffsetPy = Randomg.Range (0f, 10f);
		timeOffsetPz = Randomg.Range (0f, 10f);
		timeOffsetRx = Randomg.Range (0f, 10f);
		timeOffsetRy = Randomg.Range (0f, 10f);
		timeOffsetRz = Randomg.Range (0f, 10f);
		timeOffsetSx = Randomg.Range (0f, 10f);
		timeOffsetSy = Randomg.Range (0f, 10f);
		timeOffsetSz = Randomg.Range (0f, 10f);
	}

	void Update () {
		if(!paused) time += Time.deltaTime;

		if (positionEnabled) {
			float spx = time + timeOffsetPx;
			float spy = time + timeOffsetPy;
			float spz = time + timeOffsetPz;
			// At time 0 with zero phase, px = 0 + 1 + 1 = 2.
			float px = Mathf.Sin (spx * period * 0.9f) + Mathf.Cos (spx * period * 1.4f) + Mathf.Cos (spx * period * 3.6f);
			float py = Mathf.Sin (spy * period * 0.8f) + Mathf.Cos (spy * period * 1.2f) + Mathf.Cos (spy * period * 3.1f);
			float pz = Mathf.Sin (spz * period * 0.9f) + Mathf.Cos (spz * period * 1.1f) + Mathf.Cos (spz * period * 3.9f);
			transform.localPosition = startPosition + effect * new Vector3 (px, py, pz).times(positionScale);
		}

		if (rotationEnabled) {
			float srx = time + timeOffsetRx;
			float sry = time + timeOffsetRy;
			float srz = time + timeOffsetRz;
			float rx = Mathf.Sin (srx * period * 0.7f) + Mathf.Cos (srx * period * 1.3f) + Mathf.Cos (srx * period * 3.2f);
			float ry = Mathf.Sin (sry * period * 0.9f) + Mathf.Cos (sry * period * 1.4f) + Mathf.Cos (sry * period * 3.5f);
			float rz = Mathf.Sin (srz * period * 0.8f) + Mathf.Cos (srz * period * 1.2f) + Mathf.Cos (srz * period * 3.3f);
			transform.localEulerAngles = startRotation + effect * new Vector3 (rx, ry, rz).times(rotationScale);
		}

		if (scaleEnabled) {
			float ssx = time + timeOffsetSx;
			float ssy = time + timeOffsetSy;
			float ssz = time + timeOffsetSz;
			float sx = Mathf.Sin (ssx * period * 0.7f) + Mathf.Cos (ssx * period * 1.3f) + Mathf.Cos (ssx * period * 3.2f);
			float sy = Mathf.Sin (ssy * period * 0.9f) + Mathf.Cos (ssy * period * 1.4f) + Mathf.Cos (ssy * period * 3.5f);
			float sz = Mathf.Sin (ssz * period * 0.8f) + Mathf.Cos (ssz * period * 1.2f) + Mathf.Cos (ssz * period * 3.3f);
			transform.localScale = startScale + effect * new Vector3 (sx, sy, sz).times(scaleScale);
		}
	}

	/// <summary>
	/// Runs the motion faster for duration seconds: each frame adds deltaTime times scale to every
	/// phase, on top of time's own deltaTime, so a scale of 1 doubles the rate.
	/// </summary>
	public void SpeedUp(float scale, float duration) {
		StartCoroutine (ApplySpeedUp (scale, duration));
	}

	IEnumerator ApplySpeedUp(float scale, float duration) {
		while (duration > 0) {
			if(!paused) {
				timeOffsetPx += Time.deltaTime * scale;
				timeOffsetPy += Time.deltaTime * scale;
				timeOffsetPz += Time.deltaTime * scale;
				timeOffsetRx += Time.deltaTime * scale;
				timeOffsetRy += Time.deltaTime * scale;
				timeOffsetRz += Time.deltaTime * scale;
				timeOffsetSx += Time.deltaTime * scale;
				timeOffsetSy += Time.deltaTime * scale;
				timeOffsetSz += Time.deltaTime * scale;
			}
			// The countdown keeps running while paused, so a paused speed-up still expires.
			duration -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
}
