/*
 * Evaluates cubic Bezier curves for floats, Vector2 and Vector3 from four control values,
 * weighting them by (1-t)^3, 3t(1-t)^2, 3t^2(1-t) and t^3, which sum to 1. The t overloads compute
 * the weights on every call. The cache overloads take a four-weight array made by CacheCubic, so
 * repeated evaluation at a fixed t skips the Pow calls.
 */
using UnityEngine;

public class Bezier {
	/// <summary>
	/// Weight sets for the 21 steps t = 0, 0.05, ..., 1, filled once in the static constructor;
	/// Cache20[10] is t = 0.5, giving 0.125, 0.375, 0.375, 0.125.
	/// </summary>
	public static readonly float[][] Cache20;
	const int A = 0;
	const int B = 1;
	const int C = 2;
	const int D = 3;

	static Bezier() {
		Cache20 = new float[21][];
		for (int i = 0; i <= 20; i++) {
			Cache20[i] = CacheCubic(i * 0.05f);
		}
	}

	public static float Cubic (float t, float v1, float v2, float v3, float v4) {
		float npt = 1 - t;
		float npt2 = Mathf.Pow(npt, 3);
		float npt1 = 3 * t * Mathf.Pow (npt, 2);
		float  pt1 = 3 * Mathf.Pow (t, 2) * npt;
		float pt2 = Mathf.Pow (t, 3);
		return npt2 * v1 + npt1 * v2 + pt1 * v3 + pt2 * v4;
	}

	public static Vector2 Cubic (float t, Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4) {
		float npt = 1 - t;
		float npt2 = Mathf.Pow(npt, 3);
		float npt1 = 3 * t * Mathf.Pow (npt, 2);
		float  pt1 = 3 * Mathf.Pow (t, 2) * npt;
		float pt2 = Mathf.Pow (t, 3);
		return npt2 * v1 + npt1 * v2 + pt1 * v3 + pt2 * v4;
	}

	public static Vector3 Cubic (float t, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4) {
		float npt = 1 - t;
		float npt2 = Mathf.Pow(npt, 3);
		float npt1 = 3 * t * Mathf.Pow (npt, 2);
		float  pt1 = 3 * Mathf.Pow (t, 2) * npt;
		float pt2 = Mathf.Pow (t, 3);
		return npt2 * v1 + npt1 * v2 + pt1 * v3 + pt2 * v4;
	}

	/// <summary>
	/// Expects an array of at least four weights indexed by A to D, as CacheCubic returns.
	/// </summary>
	public static float Cubic (float[] cache, float v1, float v2, float v3, float v4) {
		return cache[A] * v1 + cache[B] * v2 + cache[C] * v3 + cache[D] * v4;
	}

	public static Vector2 Cubic (float[] cache, Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4) {
		return cache[A] * v1 + cache[B] * v2 + cache[C] * v3 + cache[D] * v4;
	}

	public static Vector3 Cubic (float[] cache, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4) {
		return cache[A] * v1 + cache[B] * v2 + cache[C] * v3 + cache[D] * v4;
	}

	public static float[] CacheCubic(float t) {
		float npt = 1 - t;
		float[] cache = new float[4];
		cache[A] = Mathf.Pow(npt, 3);
		cache[B] = 3 * t * Mathf.Pow (npt, 2);
		cache[C] = 3 * Mathf.Pow (t, 2) * npt;
		cache[D] = Mathf.Pow (t, 3);
		return cache;
	}
}
