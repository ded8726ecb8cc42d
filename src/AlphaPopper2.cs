/*
 * Fades one alpha target in and out as a BasePopper. DoPop and DoUnpop capture the current alpha
 * and start a coroutine that waits a sibling-staggered delay, then calls SetPopping or
 * SetUnpopping every frame with a growing percent. Those two methods map the percent through an
 * AnimationCurve and pass the result to SetAlpha, which writes to the first assigned target among
 * CanvasGroup, Image, Text and SpriteRenderer. _initialize fills in the target references on the
 * first alpha read or write. Both coroutines share the time field, and starting either one stops
 * the other first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class AlphaPopper2 : BasePopper
{
	#region Fields
	[Header("Reference")]
	public CanvasGroup canvasGroup;
	public Image image;
	public Text text;
	public SpriteRenderer spriteRenderer;

	[Header("Forward Settings")]
	public float fwEnd = 1f;
	public float fwDuration = 0.5f;
	public AnimationCurve fwScaleCurve;
	/// <summary>
	/// When true, the fade starts from the alpha captured in DoPop instead of fwStart, so an
	/// interrupted fade continues from the alpha it had reached.
	/// </summary>
	public bool fwCurrentAsStart = false;
	public float fwDelay = 0f;
	public float fwChildDelay;
	/// <summary>
	/// When true, the stagger counts from the end: with 4 siblings, index 0 waits 4 × fwChildDelay
	/// and index 3 waits 1 × fwChildDelay.
	/// </summary>
	public bool fwInvertChildDelay = false;
	public float fwStart;
	public float fwMutation;

	public bool onAwake;
	public bool onEnable;
	public bool skipFirst = false;
	public bool enableMyself = false;

	[Header("Reverse Settings")]
	public float rvStart = 1f;
	public float rvDuration = 0.5f;
	public AnimationCurve rvScaleCurve;
	public float rvDelay = 0f;
	public float rvChildDelay;
	public bool rvInvertChildDelay = false;
	public bool rvCurrentAsStart = false;
	public float rvEnd;
	public float rvMutation;

	public bool disableMyself = false;

	[Header("State")]
	[ReadOnly]
	public float time;

	bool initialized = false;
	/// <summary>
	/// Alpha read when DoPop ran; it is the start value only when fwCurrentAsStart is set.
	/// </summary>
	float onPopStart;
	float onUnpopStart;
	#endregion

	#region Unity Methods
	void Reset()
	{
		this.fwScaleCurve = Transition.GetAnimationCurveCopy(AnimationType.EaseInOut);
		this.rvScaleCurve = Transition.GetAnimationCurveCopy(AnimationType.EaseInOut);
	}

	/// <summary>
	/// Runs once. Components are looked up on this GameObject only when all four references are
	/// unassigned, so assigning any one of them in the Inspector turns off the lookup for the
	/// others.
	/// </summary>
	void _initialize()
	{
		if (initialized)
			return;
		initialized = true;
		if (image == null && text == null && canvasGroup == null && spriteRenderer == null)
		{
			image = GetComponent<Image>();
			text = GetComponent<Text>();
			canvasGroup = GetComponent<CanvasGroup>();
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
	}

	/// <summary>
	/// skipFirst is shared by Awake and OnEnable, so only the first of the two that is set to pop
	/// is skipped.
	/// </summary>
	void Awake()
	{
		if (this.onAwake && this.skipFirst)
		{
			if (debug)
				Debug.Log("MovementPopper2.Awake(); Skipping first");
			this.skipFirst = false;
			return;
		}

		if (this.onAwake)
		{
			if (debug)
				Debug.Log("MovementPopper2.Awake(); On Awake!");
			// Calls DoPop directly, which skips the base class checks and leaves state unchanged.
			DoPop();
		}
	}

	/// <summary>
	/// Unity calls OnEnable after Awake on first activation. With onAwake, onEnable and skipFirst
	/// all set, Awake uses up the skip and OnEnable pops.
	/// </summary>
	void OnEnable()
	{
		if (this.onEnable && skipFirst)
		{
			if (debug)
				Debug.Log("MovementPopper2.OnEnable(); Skipping first");
			skipFirst = false;
			return;
		}

		if (this.onEnable)
		{
			if (debug)
				Debug.Log("MovementPopper2.OnEnable(); On Enable!");
			DoPop();
		}
	}
	#endregion

	#region Abstract Methods
	public override void DoPop()
	{
		if (enableMyself)
		{
			if (debug)
				Debug.Log("AlphaPopper2.DoPop(); Enabling myself");
			// The object is activated before StartCoroutine because Unity cannot start a coroutine
			// on an inactive object.
			gameObject.SetActive(true);
		}
		// Stopping first keeps a running unpop from changing the alpha after the start value is
		// captured.
		StopAllCoroutines();
		onPopStart = GetAlpha();
		StartCoroutine(popSequence());
	}

	public override void DoUnpop()
	{
		StopAllCoroutines();
		// When inactive, no coroutine can run and the alpha stays as it is; BasePopper.Unpop
		// handles that case with SetUnpopping(1f) instead.
		if (gameObject.activeInHierarchy)
		{
			if (debug)
				Debug.Log("AlphaPopper2.DoUnpop(); Do the unpop, becase we are active in hierarchy");
			onUnpopStart = GetAlpha();
			StartCoroutine(unpopSequence());
		}
	}

	public override void SetPopping(float percent)
	{
		if (debug)
			Debug.Log("AlphaPopper2.SetPopping(" + percent + ")");
		// The curve output, not percent itself, is the factor passed to lerp between start and
		// fwEnd, so the curve's shape sets the easing.
		var start = fwCurrentAsStart ? onPopStart : fwStart;
		if (debug)
			Debug.Log("    fwScaleCurve.Evaluate(percent) = " + fwScaleCurve.Evaluate(percent));
		if (debug)
			Debug.Log("    start = " + start);
		if (debug)
			Debug.Log("    start.lerp(fwEnd, fwScaleCurve.Evaluate(percent)) = " + start.lerp(fwEnd, fwScaleCurve.Evaluate(percent)));
		SetAlpha(start.lerp(fwEnd, fwScaleCurve.Evaluate(percent)));
	}

	public override void SetUnpopping(float percent)
	{
		if (debug)
			Debug.Log("AlphaPopper2.SetUnpopping(" + percent + ")");
		var start = rvCurrentAsStart ? onUnpopStart : rvStart;
		SetAlpha(start.lerp(rvEnd, rvScaleCurve.Evaluate(percent)));
	}
	#endregion

	#region Specific Methods
	void SetAlpha(float a)
	{
		if (debug)
			Debug.Log("Setting Alpha: " + a + " on Canvas? " + (canvasGroup != null) + " on Image? " + (image != null) + " on Text? " + (text != null) + " on Sprite? " + (spriteRenderer != null));
		_initialize();
		// Only one target is written, in this priority order. An object with both a CanvasGroup
		// and an Image fades only through the CanvasGroup.
		if (canvasGroup != null)
			canvasGroup.alpha = a;
		else if (image != null)
			image.color = image.color.seta(a);
		else if (text != null)
			text.color = text.color.seta(a);
		else if (spriteRenderer != null)
			spriteRenderer.color = spriteRenderer.color.seta(a);
	}

	float GetAlpha()
	{
		_initialize();
		if (canvasGroup != null)
			return canvasGroup.alpha;
		if (image != null)
			return image.color.a;
		if (text != null)
			return text.color.a;
		if (spriteRenderer != null)
			return spriteRenderer.color.a;
		// With no target at all, 0 is reported, so fwCurrentAsStart then starts from 0.
		return 0f;
	}
	#endregion

	#region Helper Methods
	IEnumerator popSequence()
	{
		if (debug)
			Debug.Log("AlphaPopper2.popSequence(); Start. Setting popping to initial " + 0);
		// Applying percent 0 before the delay shows the start alpha during the wait.
		SetPopping(0);

		var delay = fwDelay;
		if (fwInvertChildDelay)
			delay += (transform.parent.childCount - transform.GetSiblingIndex()) * fwChildDelay;
		else
			delay += transform.GetSiblingIndex() * fwChildDelay;
		yield return new WaitForSeconds(delay);
		if (debug)
			Debug.Log("AlphaPopper2.popSequence(); After start delay");

		float duration = fwDuration + Randomg.Symmetrical(fwMutation);
		time = 0f;
		// time is advanced before SetPopping, so the last call can pass a percent above 1. With
		// duration 0.5 and 0.2 s frames, the calls get 0.4, 0.8 and 1.2 before the loop ends.
		while (time <= duration)
		{
			time += Time.deltaTime;
			if (debug)
				Debug.Log("AlphaPopper2.popSequence(); In loop, setting time: " + time);
			SetPopping(time / duration);
			yield return null;
		}
	}

	IEnumerator unpopSequence()
	{
		if (debug)
			Debug.Log("AlphaPopper2.unpopSequence(); Start. Setting unpopping to initial " + 0);
		SetUnpopping(0);

		var delay = rvDelay;
		if (rvInvertChildDelay)
			delay += (transform.parent.childCount - transform.GetSiblingIndex()) * rvChildDelay;
		else
			delay += transform.GetSiblingIndex() * rvChildDelay;
		yield return new WaitForSeconds(delay);
		if (debug)
			Debug.Log("AlphaPopper2.unpopSequence(); After start delay");

		float duration = rvDuration + Randomg.Symmetrical(rvMutation);
		// Counts down from duration while the percent (duration - time) / duration rises from near
		// 0 to just past 1.
		time = duration;

		while (time >= 0f)
		{
			time -= Time.deltaTime;
			if (debug)
				Debug.Log("AlphaPopper2.unpopSequence(); In loop, setting time: " + time);
			SetUnpopping((duration - time) / duration);
			yield return null;
		}
		// Deactivation waits until the fade has finished.
		if (disableMyself)
			gameObject.SetActive(false);
	}
	#endregion
}
