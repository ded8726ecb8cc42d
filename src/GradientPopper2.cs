/*
 * Animates the color of one Image, Text or SpriteRenderer for pop and unpop transitions. DoPop and
 * DoUnpop stop any running sequence and start a coroutine. The coroutine sets the starting color,
 * waits a delay staggered by sibling index, then each frame passes elapsed time over a randomized
 * duration to SetPopping or SetUnpopping. Those map the fraction through a modifier curve into a
 * gradient and write the result through SetColor, which finds its target lazily on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GradientPopper2 : BasePopper {
	[Header("Reference")]
	public Image image;
	public Text text;
	public SpriteRenderer spriteRenderer;

	[Header("Forward Settings")]
	public AnimationCurve fwModifierCurve;
	public Gradient fwColorGradient;
	public float fwDelay = 0;
	public float fwChildDelay = 0;
	public float fwDuration = 0;
	public float fwMutation = 0;

	public bool onAwake;
	public bool onEnable;
	public bool skipFirst;
	public bool enableMyself;

	[Header("Reverse Settings")]
	public AnimationCurve rvModifierCurve;
	public Gradient rvColorGradient;
	public float rvDelay = 0;
	public float rvChildDelay = 0;
	public float rvDuration = 0;
	public float rvMutation = 0;

	public bool disableMyself;

	[Header("State")]
	[ReadOnly]public float time;

	private bool initialized;

	/// <summary>
	/// Components are looked up only when no reference was assigned, so one assigned reference
	/// stops the others from being found; the initialized flag limits this to one run.
	/// </summary>
	private void _initialize(){
		if(initialized){
			return;
		}
		initialized = true;
		if(debug){
			Debug.Log("GradientPopper2._initialize()");
		}
		if(image == null && text == null && spriteRenderer == null){
			image = GetComponent<Image>();
			text = GetComponent<Text>();
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
	}
	
	private void Awake() {
		// skipFirst cancels the first trigger that is set, Awake's or, without onAwake, OnEnable's.
		if(onAwake && skipFirst){
			if(debug){
				Debug.Log("GradientPopper2.Awake(); Skipping first");
			}
			skipFirst = false;
			return;
		}
		if(onAwake){
			if(debug){
				Debug.Log("GradientPopper2.Awake(); On Awake!");
			}
			DoPop();
		}
	}

	private void OnEnable() {
		if(onEnable && skipFirst){
			if(debug){
				Debug.Log("GradientPopper2.OnEnable(); Skipping first");
			}
			skipFirst = false;
			return;
		}
		if(onEnable){
			if(debug){
				Debug.Log("GradientPopper2.OnEnable(); On Enable!");
			}
			DoPop();
		}
	}

	public override void DoPop() {
		// Activating first lets the coroutine below start; if onEnable is set, activation
		// re-enters DoPop through OnEnable, and the StopAllCoroutines below then cancels that
		// inner sequence so only one runs.
		if(enableMyself){
			if(debug){
				Debug.Log("GradientPopper2.DoPop(); Enabling myself");
			}
			gameObject.SetActive(true);
		}
		if(debug){
			Debug.Log("GradientPopper2.DoPop()");
		}
		StopAllCoroutines();
		StartCoroutine(popSequence());
	}

	public override void DoUnpop() {
		if(debug){
			Debug.Log("GradientPopper2.DoUnpop()");
		}
		StopAllCoroutines();
		// Coroutines cannot start on an inactive object, so an inactive popper skips the reverse
		// sequence and keeps its current color.
		if(gameObject.activeInHierarchy){
			if(debug){
				Debug.Log("GradientPopper2.DoUnpop(); Do the unpop, becase we are active in hierarchy");
			}
			StartCoroutine(unpopSequence());
		}
	}

	public override void SetPopping(float percent){
		if(debug){
			Debug.Log("GradientPopper2.SetPopping("+percent+")");
		}
		if(debug){
			Debug.Log("    fwModifierCurve.Evaluate(percent) = "+fwModifierCurve.Evaluate(percent));
		}
		if(debug){
			Debug.Log("    fwColorGradient.Evaluate(modifiedPercent) = "+fwColorGradient.Evaluate(fwModifierCurve.Evaluate(percent)));
		}
		SetColor(fwColorGradient.Evaluate(fwModifierCurve.Evaluate(percent)));
	}

	public override void SetUnpopping(float percent){
		if(debug){
			Debug.Log("GradientPopper2.SetUnpopping("+percent+")");
		}
		SetColor(rvColorGradient.Evaluate(rvModifierCurve.Evaluate(percent)));
	}

	private void SetColor(Color color){
		_initialize();
		if(debug){
			Debug.Log("GradientPopper2.SetColor("+color+")");
		}
		// Only the first assigned target is colored, in the order image, text, sprite renderer;
		// with none assigned, the color goes nowhere.
		if(image != null){
			image.color = color;
		}else if(text != null){
			text.color = color;
		}else if(spriteRenderer != null){
			spriteRenderer.color = color;
		}
	}

	private Color GetColor(){
		_initialize();
		if(image != null){
			return image.color;
		}else if(text != null){
			return text.color;
		}else if(spriteRenderer != null){
			return spriteRenderer.color;
		}else{
			return Color.magenta;
		}
	}

	private IEnumerator popSequence(){
		if(debug){
			Debug.Log("GradientPopper2.popSequence(); Start. Setting popping to initial "+0);
		}
		SetPopping(0);
		// Staggers siblings: with fwDelay 0.1 and fwChildDelay 0.05, the child at index 3 waits
		// 0.25 seconds.
		float delay = fwDelay + transform.GetSiblingIndex() * fwChildDelay;
		yield return new WaitForSeconds(delay);
		if(debug){
			Debug.Log("GradientPopper2.popSequence(); After start delay");
		}
		float duration = fwDuration + Randomg.Symmetrical(fwMutation);
		time = 0;
		// The check runs before time advances, so the last call gets a fraction past 1: with a
		// duration of 0.5 and frames of 0.2 seconds, the calls get 0.4, 0.8 and 1.2.
		while(time <= duration){
			time += Time.deltaTime;
			if(debug){
				Debug.Log("GradientPopper2.popSequence(); In loop, setting time: "+time);
			}
			SetPopping(time / duration);
			yield return null;
		}
	}

	private IEnumerator unpopSequence(){
		if(debug){
			Debug.Log("GradientPopper2.unpopSequence(); Start. Setting unpopping to initial "+0);
		}
		SetUnpopping(0);
		float delay = rvDelay + transform.GetSiblingIndex() * rvChildDelay;
		yield return new WaitForSeconds(delay);
		if(debug){
			Debug.Log("GradientPopper2.unpopSequence(); After start delay");
		}
		float duration = rvDuration + Randomg.Symmetrical(rvMutation);
		// Time counts down from the duration, and (duration - time) / duration turns it back into
		// a rising fraction that ends slightly above 1, as in the forward loop.
		time = duration;
		while(time >= 0){
			time -= Time.deltaTime;
			if(debug){
				Debug.Log("GradientPopper2.unpopSequence(); In loop, setting time: "+time);
			}
			SetUnpopping((duration - time) / duration);
			yield return null;
		}
		// Deactivation waits until after the loop, so the final color is written first.
		if(disableMyself){
			gameObject.SetActive(false);
		}
	}
}
