/*
 * Fades and grows a pooled sprite or UI image over duration seconds, with the two curves shaping
 * alpha and scale, then returns it to Pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashScript : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public Image image;
	public AnimationCurve alphaEasing, sizeEasing;
	public Color color;
	float time;
	public float duration = 0.4f;
	public float size = 6;
	public float scalar = 2;

	Vector3 fromScale = Vector3.one, toScale = Vector3.one * 2;

	/// <summary>
	/// The sprite renderer wins when both are set; otherwise image must be non-null.
	/// </summary>
	void SetColor (Color c) {
		if (spriteRenderer != null) spriteRenderer.color = c;
		else image.color = c;
	}

	public void Initialize (Color color, float size) {
		transform.localScale = fromScale;
		// Example: a size field of 6 and a size argument of 2 start the flash at scale 12, and a
		// scalar of 2 grows it toward 24.
		fromScale = Vector3.one * this.size * size;
		toScale = fromScale * scalar;
		this.color = color;
		SetColor(color);
	}

	void OnEnable () {
		time = 0;
	}

	void Update () {
		time += Time.deltaTime;
		time = Mathf.Clamp(time, 0, duration);

		float pct = Mathf.Clamp01(time / duration);
		float apct = alphaEasing.Evaluate(pct);
		float spct = sizeEasing.Evaluate(pct);

		SetColor(color.seta(apct));
		transform.localScale = toScale * spct + fromScale * (1f - spct);

		if (time == duration) Pool.put(gameObject);
	}
}
