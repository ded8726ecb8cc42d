/*
 * Small generic helpers: a ref swap, counted loops over one to three dimensions that call an
 * action for each index, and three-element sorts that reorder ref variables in place, optionally
 * carrying a paired value along with each key.
 */
using UnityEngine;
using System;

public static class CodeUtils {
	public static void Swap<V>(ref V a, ref V b) {
		var temp = a;
		a = b;
		b = temp;
	}

	public static void For(int count, Action<int> action) {
		for (int i = 0; i < count; i++) {
			action(i);
		}
	}

	/// <summary>
	/// x runs innermost, so a 2 by 2 grid visits (0,0), (1,0), (0,1), (1,1).
	/// </summary>
	public static void For(int width, int height, Action<int, int> action) {
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				action(x, y);
			}
		}
	}

	public static void For(int width, int height, int depth, Action<int, int, int> action) {
		for (int z = 0; z < depth; z++) {
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					action(x, y, z);
				}
			}
		}
	}

	/// <summary>
	/// Sorts ascending with three compare-swaps: the first two move the largest into val3, and the
	/// last orders val1 and val2; (3,1,2) becomes (2,1,3), then (1,2,3). Equal values are never
	/// swapped.
	/// </summary>
	public static void Sort<T>(ref T val1, ref T val2, ref T val3, Comparison<T> comparison) {
		if (comparison(val3,val1) < 0) {
			Swap(ref val3, ref val1);
		}
		if (comparison(val3,val2) < 0) {
			Swap(ref val3, ref val2);
		}
		if (comparison(val2,val1) < 0) {
			Swap(ref val2, ref val1);
		}
	}

	/// <summary>
	/// Each swap of keys also swaps the matching obj, so the objects end up in their keys' order.
	/// </summary>
	public static void Sort<T, Q>(
			ref T val1, ref Q obj1,
			ref T val2, ref Q obj2,
			ref T val3, ref Q obj3,
			Comparison<T> comparison) {

		if (comparison(val3,val1) < 0) {
			Swap(ref obj3, ref obj1);
			Swap(ref val3, ref val1);
		}
		if (comparison(val3,val2) < 0) {
			Swap(ref obj3, ref obj2);
			Swap(ref val3, ref val2);
		}
		if (comparison(val2,val1) < 0) {
			Swap(ref obj2, ref obj1);
			Swap(ref val2, ref val1);
		}
	}

	public static void Sort<T>(ref T val1, ref T val2, ref T val3) where T : IComparable<T> {
		if (val3.CompareTo(val1) < 0) {
			Swap(ref val3, ref val1);
		}
		if (val3.CompareTo(val2) < 0) {
			Swap(ref val3, ref val2);
		}
		if (val2.CompareTo(val1) < 0) {
			Swap(ref val2, ref val1);
		}
	}

	public static void Sort<T, Q>(
			ref T val1, ref Q obj1,
			ref T val2, ref Q obj2,
			ref T val3, ref Q obj3) where T : IComparable<T> {

		if (val3.CompareTo(val1) < 0) {
			Swap(ref obj3, ref obj1);
			Swap(ref val3, ref val1);
		}
		if (val3.CompareTo(val2) < 0) {
			Swap(ref obj3, ref obj2);
			Swap(ref val3, ref val2);
		}
		if (val2.CompareTo(val1) < 0) {
			Swap(ref obj2, ref obj1);
			Swap(ref val2, ref val1);
		}
	}
}
