using System;
using System.Collections.Generic;

public static class ObjectPool<T> {

	private static Stack<T> pool = new Stack<T>();

	public const int FILL_RATE = 64;
	private static Action<int> filler = null;

	public static void SetPoolFiller (Action<int> createBunchOfObjects) {
		ObjectPool<T>.filler = createBunchOfObjects;
	}

	/// <summary>
	/// The filler runs outside the lock. It pushes FILL_RATE objects, which are 64, and one is
	/// taken at once under the lock; without a filler a new instance comes from Activator.
	/// </summary>
	private static T Create () {
		if (filler != null) {
			filler(FILL_RATE);
			lock (pool) {
				if (pool.Count > 0) return pool.Pop();
			}
		}
		return Activator.CreateInstance<T>();
	}

	public static T Get () {
		lock (pool) {
			if (pool.Count > 0) return pool.Pop();
		}
		return Create();
	}

	/// <summary>
	/// Clears the caller's reference so the pooled object is not used again by mistake.
	/// </summary>
	public static void Put (ref T item) {
		Put(item);
		item = default(T);
	}

	public static void Put (T item) {
		lock (pool) {
			if (item == null) return;
			pool.Push(item);
		}
	}

	/// <summary>
	/// Each item is reset through the delegate before it is pooled, and the collection is emptied
	/// afterwards.
	/// </summary>
	public static void Put (ICollection<T> items, Action<T> clearDelegate) {
		lock (pool) {
			foreach (T item in items) {
				if (item == null) continue;
				clearDelegate(item);
				pool.Push(item);
			}
			items.Clear();
		}
	}

}
