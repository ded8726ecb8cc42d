/*
 * Animates one confetti image along a shoot-and-fall path, using four curves sampled at time
 * divided by duration. When its time runs out the piece goes back to the pool, and Setup must be
 * called on each reuse to reset time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfettiPiece : MonoBehaviour
{
	[Header("Settings")]
	public AnimationCurve shootCurve;
	public AnimationCurve sizeCurve;
	public AnimationCurve alphaCurve;
	public AnimationCurve dropCurve;

	public Vector3 direction;
	public float size;
	public float shootDistance;
	public float dropDistance;
	public float duration;

	[Header("State")]
	public float time;

	[Header("References")]
	public Image image;
	/// <summary>
	/// Hides the inherited transform property, so this script moves the RectTransform assigned
	/// here.
	/// </summary>
	public RectTransform transform;

	public void Setup(Vector3 direction, float shootDistance, float dropDistance, float size, float duration, Color color)
	{
		this.direction = direction;
		this.shootDistance = shootDistance;
		this.dropDistance = dropDistance;
		this.size = size;
		this.duration = duration;
		image.color = color;
		time = 0;
	}

	void HandleDisplay(float percent)
	{
		percent = percent.clamp();
		image.color = image.color.seta(alphaCurve.Evaluate(percent));
		transform.localScale = Vector3.one * size * sizeCurve.Evaluate(percent);
		// Combines sideways travel with a downward fall. With both curves at 1, the piece sits
		// shootDistance along direction and dropDistance below its origin.
		transform.localPosition = direction * shootDistance * shootCurve.Evaluate(percent) + Vector3.down * dropDistance * dropCurve.Evaluate(percent);
	}

	void Update()
	{
		if(time < duration)
		{
			if(duration == 0) return;
			time += Time.deltaTime;
			HandleDisplay(time / duration);
		}
		else
		{
			Pool.put(this);
		}
	}
}
