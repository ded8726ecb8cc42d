/*
 * Stores a set of unordered vertex triples as pooled Triangle objects whose vertices are sorted by
 * hash code, so the same three vertices given in any order compare equal. Add, AddUnique, Remove
 * and Exists build a probe with Define; Remove and Exists return it to the pool afterward, and
 * Clear pools every stored triangle. Triangulate writes three vertices per stored triangle into a
 * flat list.
 */
using System;
using System.Collections.Generic;

public class Triangles<T> {

	private Triangle tester;
	private bool existsResult;
	private HashSet<Triangle> triangles = new HashSet<Triangle>();

	private void PoolTriangle(Triangle t) {
		t.Clear();
		ObjectPool<Triangle>.Put(t);
	}

	public void Add (T v1, T v2, T v3) {
		triangles.Add(ObjectPool<Triangle>.Get().Define(v1, v2, v3));
	}

	public bool AddUnique (T v1, T v2, T v3) {
		Triangle t = ObjectPool<Triangle>.Get().Define(v1, v2, v3);
		if (triangles.Contains(t)) return false;
		triangles.Add(t);
		return true;
	}

	public bool Remove (T v1, T v2, T v3) {
		Triangle t = ObjectPool<Triangle>.Get().Define(v1, v2, v3);
		bool result = triangles.Remove(t);
		PoolTriangle(t);
		return result;
	}

	/// <summary>
	/// Swaps the first two vertices when isCounterClockwise returns false, which flips the winding
	/// of triples the callback rejects; the output order follows the HashSet's iteration order.
	/// </summary>
	public void Triangulate (List<T> triangles, Func<T, T, T, bool> isCounterClockwise) {
		foreach (var t in this.triangles) {
			if (isCounterClockwise(t.v1, t.v2, t.v3)) {
				triangles.Add(t.v1);
				triangles.Add(t.v2);
				triangles.Add(t.v3);
			} else {
				triangles.Add(t.v2);
				triangles.Add(t.v1);
				triangles.Add(t.v3);
			}
		}
	}

	public bool Exists (T v1, T v2, T v3) {
		tester = ObjectPool<Triangle>.Get().Define(v1, v2, v3);
		existsResult = triangles.Contains(tester);
		PoolTriangle(tester);
		return existsResult;
	}

	public void Clear () {
		foreach (var t in triangles) PoolTriangle(t);
		triangles.Clear();
	}

	private class Triangle {

		/// <summary>
		/// Registers a filler, so an empty pool is restocked with 64 triangles at a time.
		/// </summary>
		static Triangle() {
			ObjectPool<Triangle>.SetPoolFiller(FillTrianglePool);
		}

		public T v1, v2, v3;

		public Triangle () {
		}

		private static void FillTrianglePool (int count) {
			for (int i = 0; i < count; i++) {
				ObjectPool<Triangle>.Put(new Triangle());
			}
		}

		public Triangle Define (T v1, T v2, T v3) {
			// Example: hashes 5, 9, 2 first swap the first and third to give 2, 9, 5, then the
			// second and third to give 2, 5, 9.
			int h1 = v1.GetHashCode();
			int h2 = v2.GetHashCode();
			int h3 = v3.GetHashCode();
			if (h3 < h1) {
				swap(ref h1, ref h3);
				swap(ref v1, ref v3);
			}
			if (h3 < h2) {
				swap(ref h2, ref h3);
				swap(ref v2, ref v3);
			}
			if (h2 < h1) {
				swap(ref h1, ref h2);
				swap(ref v1, ref v2);
			}

			this.v1 = v1;
			this.v2 = v2;
			this.v3 = v3;

			return this;
		}

		private static void swap<V> (ref V a, ref V b) {
			V t = a;
			a = b;
			b = t;
		}

		public void Clear() {
			v1 = default(T);
			v2 = default(T);
			v3 = default(T);
		}

		/// <summary>
		/// Equal triangles hold the same sorted vertices, so this weighted sum matches for them.
		/// </summary>
		public override int GetHashCode () {
			int h1 = v1.GetHashCode();
			int h2 = v2.GetHashCode();
			int h3 = v3.GetHashCode();
			return h1
				+ h2 *  13
				+ h3 * 109;
		}

		public override bool Equals (object obj) {
			if (!(obj is Triangle)) return false;
			if (obj == null) return false;
			Triangle o = (Triangle) obj;
			return v1.Equals(o.v1) && v2.Equals(o.v2) && v3.Equals(o.v3);
		}

	}
}
