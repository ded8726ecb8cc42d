/*
 * Eases the AudioListener volume and a low-pass filter's cutoff toward target values every frame.
 * FadeOut, SetLowPass and DisableLowPass only change the targets, and Update makes the gradual
 * change.
 */
using UnityEngine;

public class AudioEffects : SingletonBehaviour<AudioEffects>
{
	[Header("General Settings")]
	[Header("Audio Listener")]
	public AnimationCurve volumeEffectModifier;

	[Header("Low Pass Filter")]
	public AudioLowPassFilter lowPass;
	public AnimationCurve lowPassEffectModifier;
	public float lowPassMin;

	[ReadOnly]
	public float volumeCurrent = 1;
	public float volumeTarget = 1;
	public float volumeConvergeSpeed = 2;

	public float lowPassTarget = 1;
	[ReadOnly]
	public float lowPassCurrent = 1;
	public float lowPassMax = 22000;
	public float lowPassConvergeSpeed = 5;
	protected override void OnDestroying() { }

	protected override void OnEnabling() { }

	protected override void OnInitialize()
	{
		// Starts at the target so the first frames do not fade in.
		volumeCurrent = volumeTarget;
		AudioListener.volume = volumeTarget;
	}

	public void FadeOut()
	{
		volumeTarget = 0;
	}

	public void SetLowPass(float lowPass)
	{
		lowPassTarget = lowPass;
	}

	public void DisableLowPass()
	{
		lowPassTarget = 1;
	}

	void Update()
	{
		// low pass filter
		lowPassCurrent = lowPassCurrent + (lowPassTarget - lowPassCurrent) * Timeg.safeDelta(lowPassConvergeSpeed);
		// Each frame closes a fraction of the gap, set by Timeg.safeDelta. The cutoff is the curve
		// value times lowPassMax plus lowPassMin, so a curve value of 0.5 with the default max
		// gives 11000 plus lowPassMin.
		lowPass.cutoffFrequency = lowPassEffectModifier.Evaluate(lowPassCurrent) * lowPassMax + lowPassMin;
		// A value of about 1 means no filtering, so the filter is switched off.
		lowPass.enabled = !lowPassCurrent.isApproximately(1);

		// audio listener volume
		volumeCurrent = volumeCurrent + (volumeTarget - volumeCurrent) * Timeg.safeDelta(volumeConvergeSpeed);
		AudioListener.volume = volumeCurrent;
	}
}
