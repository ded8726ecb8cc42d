/*
 * A straight segment between local start and end. OnDrawGizmos draws GetPosition in
 * GetGizmoStepCount pieces, so subclasses that override both are drawn along their own shape, and
 * it sums those pieces into length.
 */
using UnityEngine;

public class SimplePath : MonoBehaviour {

	[Header("Base Points")]
	public SimplePath matchStartWithEnd;
	[PositionHandle(useLocalSpace=true)]
	public Vector2 start;
	[PositionHandle(useLocalSpace=true)]
	public Vector2 end;

	[ReadOnly]
	public float length;

	public virtual int GetGizmoStepCount () {
		return 1;
	}

	public virtual Vector3 GetPosition (float percent) {
		return transform.TransformPoint(Vector3.Lerp(start, end, percent));
	}

	public float GetLength () {
		return start.distance(end);
	}

	void OnDrawGizmos () {
		if (matchStartWithEnd != null) {
			// Converts the other path's end to world space and back into this transform's local
			// space, so the two paths join.
			start = transform.InverseTransformPoint(matchStartWithEnd.transform.TransformPoint(matchStartWithEnd.end));
		}
		length = 0;
		int steps = GetGizmoStepCount();
		for (int i = 1; i <= steps; i++) {

			Vector3 p0 = GetPosition((i-1) / (float) steps);
			Vector3 p1 = GetPosition(i / (float) steps);

			Gizmos.DrawLine(p0, p1);

			length += p0.distance(p1);
		}
	}

}
