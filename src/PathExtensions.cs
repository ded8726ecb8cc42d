/*
 * Finds the point a given fraction along a chain of paths, weighting each path by GetLength.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PathExtensions {

	public static Vector3 GetPosition (this IList<SimplePath> listOfPaths, float percent) {

		if (listOfPaths.Count == 0) return Vector3.zero;
		if (percent >= 1) return listOfPaths.last().GetPosition(1);
		if (percent <= 0) return listOfPaths[0].GetPosition(0);

		float total = 0;
		foreach (var path in listOfPaths) total += path.GetLength();

		// Example: lengths 3 and 1 at percent 0.5 give 2, which fits in the first path, so that
		// path is read at about 2/3.
		float pct = total * percent.clamp();
		foreach (var path in listOfPaths) {
			if (pct > path.GetLength() + 0.00001f) pct -= path.GetLength();
			else return path.GetPosition((pct / (path.GetLength() + 0.00001f)).clamp());
		}

		Debug.LogWarning("Could not get position of list of paths for some reason :( percent given was: " + percent);
		return Vector3.zero;
	}

}
