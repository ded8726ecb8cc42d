/*
 * Recycles List<T> objects through one static stack per T. Get pops a list or makes a new one, and
 * Put clears a list and pushes it. The ref overloads also set the caller's variable to null or to
 * a fresh list.
 */
using System.Collections.Generic;

public class ListPool<T> {

	// IMPORTANT: Have to lock pool to ensure it is threadsafe for static use
	private static Stack<List<T>> pool = new Stack<List<T>>();

	public static List<T> Get () {
		lock (pool) {
			if (pool.Count > 0) return pool.Pop();
		}
		return new List<T>();
	}

	public static List<T> Get (List<T> copyFrom) {
		lock (pool) {
			if (pool.Count > 0) {
				List<T> list = pool.Pop();
				list.AddRange(copyFrom);
				return list;
			}
		}
		return new List<T>(copyFrom);
	}

	public static void ReplaceCopy (ref List<T> variable, List<T> copyFrom) {
		Put(ref variable);
		variable = Get(copyFrom);
	}

	public static void Replace (ref List<T> variable) {
		Put(ref variable);
		variable = Get();
	}

	public static void Put (ref List<T> list) {
		Put(list);
		list = null;
	}

	/// <summary>
	/// Pools every inner list, then empties the outer list, which itself stays with the caller.
	/// </summary>
	public static void Put (List<List<T>> listOfLists) {
		foreach (List<T> lot in listOfLists) Put(lot);
		listOfLists.Clear();
	}

	public static void Put (List<T> list) {
		lock (pool) {
			if (list == null) return;
			list.Clear();
			pool.SyncPush(list);
		}
	}

}
