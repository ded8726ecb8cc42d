/*
 * Calls onActivate after the button has been held longer than holdTimer, or when the backquote key
 * is released. ButtonDown and ButtonUp mark the hold, and Update accumulates the time and resets
 * it after firing, so one hold fires only once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LogButton : MonoBehaviour
{
	public GameObject logContainer;

	bool down = false;
	float downTimer = 0f;
	public float holdTimer = 3f;
	public UnityEvent onActivate;

	void Update()
	{
		if (down)
			downTimer += Time.deltaTime;
		// The comparison is strictly greater: with holdTimer 3, it fires on the first frame the
		// total passes 3 seconds.
		if (downTimer > holdTimer)
		{
			down = false;
			downTimer = 0f;
			onActivate.Invoke();
		}
		if (Input.GetKeyUp(KeyCode.BackQuote))
			onActivate.Invoke();
	}

	public void ButtonDown()
	{
		down = true;
		downTimer = 0f;
	}

	public void ButtonUp()
	{
		down = false;
		downTimer = 0f;
	}
}
