/*
 * Samples a cubic Bezier between the inherited start and end, bent by bezierP1 and bezierP2, at 21
 * points in Awake. GetPosition then walks those 20 straight pieces by arc length, so equal percent
 * steps move about equal distances. Before Awake has run, cached is false and positions come
 * straight from Bezier.Cubic.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierPath : SimplePath {

	[Header("Cubic Bezier Points")]
	[PositionHandle(useLocalSpace=true)]
	public Vector2 bezierP1;
	[PositionHandle(useLocalSpace=true)]
	public Vector2 bezierP2;


	// Caches
	public bool cached;
	public List<Vector3> cachedPositions = new List<Vector3>();
	public List<float> cachedLengths = new List<float>();
	public float localLength;

	/// <summary>
	/// Reads Bezier.Cache20 at indexes 0 through 20, so it needs at least 21 entries; this gives 21
	/// positions and 20 lengths, since the last position is added only on the final step.
	/// </summary>
	void Awake () {
		cached = true;
		cachedPositions.Clear();
		cachedLengths.Clear();
		localLength = 0;

		int steps = GetGizmoStepCount();
		for (int i = 1; i <= steps; i++) {

			Vector3 p0 = Bezier.Cubic(Bezier.Cache20[i-1], start, bezierP1, bezierP2, end);
			Vector3 p1 = Bezier.Cubic(Bezier.Cache20[i  ], start, bezierP1, bezierP2, end);

			cachedPositions.Add(p0);

			float dist = p0.distance(p1);
			localLength += dist;
			cachedLengths.Add(dist);

			if (i == steps) cachedPositions.Add(p1);
		}
	}

	public override int GetGizmoStepCount () {
		return 20;
	}

	public override Vector3 GetPosition (float percent) {
		if (!cached) {
			if ((percent.clamp() * 20) % 1 == 0) {
				return transform.TransformPoint(Bezier.Cubic(Bezier.Cache20[(percent.clamp() * 20).roundInt()], start, bezierP1, bezierP2, end));
			} else {
				return transform.TransformPoint(Bezier.Cubic(percent, start, bezierP1, bezierP2, end));
			}
		} else {
			if (cachedLengths.Count == 0) return Vector3.zero;
			if (percent >= 1) return transform.TransformPoint(end);
			if (percent <= 0) return transform.TransformPoint(start);
			// Example: localLength 10, twenty pieces of 0.5 each and percent 0.35 give 3.5; six
			// pieces are subtracted and the seventh is lerped with t near 1.
			float pct = localLength * percent.clamp();
			for (int i = 0; i < cachedLengths.Count; i++) {
				if (pct > cachedLengths[i] + 0.00001f) pct -= cachedLengths[i];
				else {
					return transform.TransformPoint(Vector3.Lerp(cachedPositions[i], cachedPositions[i+1], (pct / (cachedLengths[i] + 0.000001f)).clamp()));
				}
			}
			Debug.LogWarning("Could not get position of list of cached lines for some reason :( given percent: " + percent);
			return Vector3.zero;
		}
	}

}
