/*
 * Every started Shaker joins a static list, so ShakeAll and ShakeAllRandom reach all of them. A
 * shake sets strength, resets time and picks a direction. Update then offsets localPosition from
 * the position captured in Start, using two curves over normalized time: one along the direction
 * and one along its perpLz. Once time passes duration, Update puts the object back at that
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shaker : MonoBehaviour {
	public float duration = 1f;
	public float baseStrength = 1f;

	public float perpendicularStrength = 1f;
	[Header("Settings")]
	public AnimationCurve directionalShakeCurve;
	public AnimationCurve perpendicularShakeCurve;
	public bool vibrateHandheld;

	[Header("State")]
	[ReadOnly]
	public float cameraModifier = 1f;
	[ReadOnly]
	public float strength = 1f;
	[ReadOnly]
	public float time;
	[ReadOnly]
	Vector3 shakeDirection;
	[ReadOnly]
	Vector3 basePosition;

	/// <summary>
	/// Filled in Start and emptied in OnDestroy, so objects that have not started yet miss
	/// broadcasts.
	/// </summary>
	static List<Shaker> shakers = new List<Shaker>();

	public static void ShakeAllRandom(float strength) {
		foreach (Shaker shaker in shakers) {
			shaker.ShakeRandom(strength);
		}
	}

	public static void ShakeAll(Vector3 direction, float strength) {
		foreach (Shaker shaker in shakers) {
			shaker.Shake (direction, strength);
		}
	}

	public void SendShakeAllRandom(float strength) {
		ShakeAllRandom(strength);
	}

	public void SendShakeAll(Vector3 direction, float strength) {
		ShakeAll(direction, strength);
	}

	void Start () {
		shakers.Add (this);
		basePosition = transform.localPosition;
	}

	void OnDestroy () {
		shakers.Remove (this);
	}

	public void ShakeRandom(float strength) {
		// A shake sent to an inactive object is dropped, not queued.
		if (!gameObject.activeInHierarchy) {
			return;
		}
		// The input strength is scaled by both baseStrength and cameraModifier, for example 2 *
		// 0.5 * 1 = 1.
		this.strength = strength * baseStrength * cameraModifier;
		time = 0;
		shakeDirection = Random.insideUnitCircle.castxy ().normalized;
		if (vibrateHandheld) {
			Handheld.Vibrate ();
		}
	}

	public void Shake(Vector3 direction, float strength) {
		if (!gameObject.activeInHierarchy) {
			return;
		}
		this.strength = strength * baseStrength * cameraModifier;
		time = 0;
		shakeDirection = direction.normalized;
		if (vibrateHandheld) {
			Handheld.Vibrate ();
		}
	}

	void Update () {
		if (time > duration) {
			return;
		}

		time += Time.deltaTime;

		// Normalized progress: with duration 1, time 0.25 evaluates both curves at 0.25; clamping
		// keeps the last frame at 1.
		float s = time / duration;
		s = Mathf.Clamp01 (s);
		Vector3 pos = basePosition;
		pos += strength * shakeDirection * directionalShakeCurve.Evaluate (s);
		pos += strength * shakeDirection.perpLz () * perpendicularStrength * perpendicularShakeCurve.Evaluate (s);
		transform.localPosition = pos;

		if (time > duration) {
			transform.localPosition = basePosition;
		}
	}
}
