/*
 * Hold-to-confirm button driven by OnButtonDown, OnButtonUp and OnButtonOut. Releasing after more
 * than pressHoldTime calls Activate and invokes onActivated; an earlier release or leaving the
 * button fails. Update tints buttonImage toward activatingColor while it is held and shows
 * readyColor once the hold is full. Afterwards it fades the activated or failed color back to
 * defaultColor over feedbackTime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TimedButton : MonoBehaviour {
	[Header("Settings")]
	public float pressHoldTime;
	public float feedbackTime;

	public Image buttonImage;

	public Color defaultColor;

	public Color readyColor;
	public Color activatedColor;
	public Color activatingColor;
	public Color failedColor;

	public UnityEvent onActivated;

	bool holding;
	bool activated;
	float activatedTime;

	bool failed;
	float failedTime;

	float timeButtonDown;

	public void OnButtonDown () {
		activatedTime = 0;
		activated = false;
		failedTime = 0;
		failed = false;
		holding = true;
		timeButtonDown = Time.time;
	}

	public void OnButtonUp () {
		// Only the first Up or Out after a Down counts; the one that follows is ignored.
		if (!holding) {
			return;
		}
		holding = false;
		if (Time.time - timeButtonDown > pressHoldTime) {
			Activate ();
		}
		else {
			Failed ();
		}
	}

	public void OnButtonOut() {
		if (!holding) {
			return;
		}
		holding = false;
		Failed ();
	}

	public void Activate() {
		onActivated.Invoke ();
		activated = true;
		activatedTime = feedbackTime;
		failedTime = 0;
		failed = false;
	}

	public void Failed() {
		activated = false;
		activatedTime = 0;
		failedTime = feedbackTime;
		failed = true;
	}

	void Update () {
		if (holding) {
			// The 0.001 keeps a zero pressHoldTime from dividing by zero; with a pressHoldTime of
			// 2, one second of holding gives f of about 0.5.
			float f = Mathf.Clamp01((Time.time - timeButtonDown) / (pressHoldTime + 0.001f));
			buttonImage.color = defaultColor * (1 - f) + activatingColor * f;	
			if (f == 1) {
				buttonImage.color = readyColor;
			}
			return;
		}
		else if (activated) {
			activatedTime -= Time.deltaTime;
			float f = Mathf.Clamp01(activatedTime / (feedbackTime + 0.001f));
			buttonImage.color = defaultColor * (1 - f) + activatedColor * f;	
			if (activatedTime <= 0) {
				activated = false;
			}
			return;
		}
		else if (failed) {
			failedTime -= Time.deltaTime;
			float f = Mathf.Clamp01(failedTime / (feedbackTime + 0.001f));
			buttonImage.color = defaultColor * (1 - f) + failedColor * f;	
			if (failedTime <= 0) {
				failed = false;
			}
			return;
		}
		// Idle state once no feedback time remains.
		buttonImage.color = defaultColor;
	}
}
