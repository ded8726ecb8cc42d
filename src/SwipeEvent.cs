/*
 * Detects horizontal mouse swipes in fractions of the screen width. A right swipe must start
 * within triggerPercentWindowWidth of the left edge and travel more than triggerPercentDistance; a
 * left swipe is the mirror of this. With 0.2 and 0.3, pressing at 0.1 and releasing at 0.5 fires
 * swipeRight.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwipeEvent : MonoBehaviour {
	public float triggerPercentDistance;
	public float triggerPercentWindowWidth;

	public UnityEvent swipeLeft;
	public UnityEvent swipeRight;

	private float swipeStart;

	void Update () {
		float mouseXPercent = Input.mousePosition.x / Screen.width;

		if(Input.GetMouseButtonDown(0)) {
			swipeStart = mouseXPercent;
		}

		if(Input.GetMouseButtonUp(0)) {

			//swipe right
			if (swipeStart < triggerPercentWindowWidth &&
				mouseXPercent - swipeStart > triggerPercentDistance) {
				swipeRight.Invoke();
			}

			//swipe left
			if (swipeStart > 1 - triggerPercentWindowWidth &&
				swipeStart - mouseXPercent > triggerPercentDistance) {
				swipeLeft.Invoke();
			}

		}
	}
}
