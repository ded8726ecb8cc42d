/*
 * Extension helpers for lists and other collections: locking wrappers, wrap-around and
 * bounds-tolerant indexing, results taken from ListPool, random picks and shuffles driven by
 * Randomg, string joining, and per-item float statistics, with NumberListExtension repeating the
 * sum and mean for plain float lists. Several helpers mutate and return the same list so calls can
 * be chained. Several others return default(T), a fallback or -1 on empty or out-of-range input,
 * while the statistics divide by Count and so give NaN on an empty list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Linq;
using UnityEngine.UI;

public static class ListExtension
{

    /// <summary>
    /// Each Sync method locks on the collection object itself, so it only excludes other code that
    /// locks the same instance, and plain calls on the collection are not serialized.
    /// </summary>
    public static void SyncPush<T>(this Stack<T> stack, T itemToPush)
    {
        lock (stack)
        {
            stack.Push(itemToPush);
        }
    }
    public static T SyncPop<T>(this Stack<T> stack)
    {
        lock (stack)
        {
            return stack.Pop();
        }
    }
    public static void SyncRemove<T>(this ICollection<T> collection, T removable)
    {

        lock (collection)
        {
            collection.Remove(removable);
        }
    }
    public static void SyncAdd<T>(this ICollection<T> collection, T itemToAdd)
    {

            lock (collection)
            {
                collection.Add(itemToAdd);
            }
        }

    public static void SyncRemove<T>(this LinkedList<T> list, LinkedListNode<T> removable)
    {

        lock (list)
        {
            list.Remove(removable);
        }
    }

    public static List<T> Intersect<T>(this List<T> list, List<T> intersectWtih)
    {
        // Keeps the order and duplicates of the first list, copying only elements also found in
        // intersectWtih into a list from ListPool.
        List<T> res = ListPool<T>.Get();
        for (int i = 0; i < list.Count; i++)
        {
            if (intersectWtih.Contains(list[i]))
                res.Add(list[i]);
        }
        return res;
    }

    /// <summary>
    /// Callers must use the returned list, since a null input gets a new one from ListPool while a
    /// non-null input is cleared and reused.
    /// </summary>
    public static List<T> ClearOrCreate<T>(this List<T> list)
    {
        if (list == null)
            return ListPool<T>.Get();
        list.Clear();
        return list;
    }
    public static List<T> ClearOrCreate<T>(this List<T> list, List<T> copyFrom)
    {
        if (list == null)
            return ListPool<T>.Get(copyFrom);
        list.Clear();
        list.AddRange(copyFrom);
        return list;
    }
    public static List<T> Replace<T>(this List<T> list, List<T> copyFrom)
    {
        list.Clear();
        list.AddRange(copyFrom);
        return list;
    }

    public static List<T> FindReplace<T>(this List<T> list, T find, T replace)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Equals(find))
                list[i] = replace;
        }
        return list;
    }

    public static T GetLooped<T>(this IList<T> list, int index)
    {
        // The double modulo maps any int, negatives included, into range: with 5 items, index -1
        // gives (-1 % 5 + 5) % 5 = 4 and index 7 gives 2. An empty list throws
        // DivideByZeroException.
        return list[((index % list.Count) + list.Count) % list.Count];
    }
    public static void RemoveAtLooped<T>(this IList<T> list, int index)
    {
        list.RemoveAt(((index % list.Count) + list.Count) % list.Count);
    }
    public static Queue<T> AsQueue<T>(this IEnumerable<T> list)
    {
        return new Queue<T>(list);
    }
    public static Stack<T> AsStack<T>(this IEnumerable<T> collection)
    {
        return new Stack<T>(collection);
    }

    public static List<T> getReversed<T>(this IList<T> list)
    {
        List<T> r = new List<T>(list);
        r.Reverse();
        return r;
    }
    public static T getReversed<T>(this IList<T> list, int reverseIndex)
    {
        // A reverseIndex of 0 is the last item, and a reverseIndex at or past Count gives
        // default(T).
        if (list.Count > reverseIndex)
            return list[list.Count - 1 - reverseIndex];
        return default(T);
    }
    public static T last<T>(this IList<T> list)
    {
        if (list.Count > 0)
            return list[list.Count - 1];
        return default(T);
    }
    public static T GetOrDefault<T>(this IList<T> list, int index, T otherwise)
    {
        if (list == null)
            return otherwise;
        if (list.Count <= index)
            return otherwise;
        if (index < 0)
            return otherwise;
        return list[index];
    }
    public static T GetRandom<T>(this IList<T> list)
    {
        return list[GetRandomIndex(list)];
    }
    public static T GetSafeRandom<T>(this IList<T> list)
    {
        // A null or empty list gives default(T) instead of throwing.
        return ((list == null) || (list.Count == 0)) ? default(T) : list[GetRandomIndex(list)];
    }
    public static int GetRandomIndex<T>(this ICollection<T> list)
    {
        return Randomg.Range(0, list.Count);
    }
    public static T GetRandom<T>(this List<T> list, int maxIndex)
    {
        return list[GetRandomIndex(list).min(maxIndex)];
    }
    public static T GetRandom<T>(this List<T> list, int minIndex, int maxIndex)
    {
        return list[GetRandomIndex(list).clamp(minIndex, maxIndex)];
    }

    public static T GetIfExists<T>(this List<T> list, int index, T fallback)
    {
        return (index >= 0 && index < list.Count) ? list[index] : fallback;
    }

    public static string Join<T>(this List<T> list, string separator, int start = 0, int length = int.MaxValue)
    {
        return list.Join(separator, item => item.ToString(), start, length);
    }
    public delegate string ToString<T>(T item);
    public static string Join<T>(this List<T> list, string separator, ToString<T> toString, int start = 0, int length = int.MaxValue)
    {
        System.Text.StringBuilder ret = new System.Text.StringBuilder();
        // The Min keeps end inside the list and stops start + int.MaxValue from overflowing: with
        // 3 items and start 1, end = 1 + min(MaxValue, 2) = 3, so items 1 and 2 are joined.
        int end = start + Mathf.Min(length, list.Count - start);
        for (int i = start; i < end; i++)
        {
            // The separator follows every item except the one at end - 1.
            ret.Append(toString(list[i]) + (i == end - 1 ? string.Empty : separator));
        }
        return ret.ToString();
    }
    public delegate void OnAction();
    public static bool AddUnique<T>(this List<T> list, T toAdd, OnAction onAdd = null)
    {
        // onAdd runs only when the item was actually added, and the return value tells the caller
        // which happened.
        if (list.Contains(toAdd)) return false;
        list.Add(toAdd);
        if (onAdd != null) onAdd();
        return true;
    }
    public static bool AddUniqueNonNull<T>(this List<T> list, T toAdd, OnAction onAdd = null)
    {
        if (toAdd == null) return false;
        if (list.Contains(toAdd)) return false;
        list.Add(toAdd);
        if (onAdd != null) onAdd();
        return true;
    }
    public static bool AddNonNull<T>(this List<T> list, T toAdd, OnAction onAdd = null)
    {
        if (toAdd == null) return false;

        list.Add(toAdd);
        if (onAdd != null) onAdd();
        return true;
    }
    public static T Shift<T>(this List<T> list)
    {
        // Shift removes from the front and Pop from the back, and both return default(T) on an
        // empty list.
        T ret = default(T);
        if (list.Count > 0)
        {
            ret = list[0];
            list.RemoveAt(0);
        }
        return ret;
    }
    public static T Pop<T>(this List<T> list)
    {
        T ret = default(T);
        if (list.Count > 0)
        {
            ret = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        return ret;
    }
    public static ICollection<int> Fill(this ICollection<int> list, int to)
    {
        // Appends 0 through to - 1, so a non-positive to adds nothing.
        for (int i = 0; i < to; i++)
            list.Add(i);
        return list;
    }
    public static ICollection<T> Fill<T, T2>(this ICollection<T> list, ICollection<T2> with, Func<T2, T> propertyPicker)
    {
        foreach (T2 item in with)
            list.Add(propertyPicker(item));
        return list;
    }

    public static void Shuffle<T>(this List<T> list)
    {
        // Walks from the end, swapping each slot with one chosen by Randomg.Range(0, i + 1), so
        // every slot is visited once and items move only by swaps.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            int swapIndex = Randomg.Range(0, i + 1);
            T temp = list[swapIndex];
            list[swapIndex] = list[i];
            list[i] = temp;
        }
    }


    public static void Jitter<T>(this List<T> list, int degree = 1)
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            // Each slot is swapped with slot i minus an offset from Randomg.Range(0, degree + 1),
            // passed through clamp with the list's bounds, so items drift locally rather than
            // across the whole list.
            int swapIndex = (i - Randomg.Range(0, degree + 1)).clamp(0, list.Count - 1);
            T temp = list[swapIndex];
            list[swapIndex] = list[i];
            list[i] = temp;
        }
    }
    public static void Shuffle<T>(this List<T> list, params int[] skip)
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            // Positions listed in skip never move: skipped slots are not walked, a partner is
            // redrawn up to 20 times if it lands on one, and the swap is dropped if the last draw
            // still does.
            if (skip.Contains(i)) continue;
            int swapIndex = Randomg.Range(0, i);
            int attempts = 20;
            while (skip.Contains(swapIndex) && attempts > 0)
            {
                swapIndex = Randomg.Range(0, i);
                attempts--;
            }
            if (skip.Contains(swapIndex)) continue;

            T temp = list[swapIndex];
            list[swapIndex] = list[i];
            list[i] = temp;
        }
    }
    /// <summary>
    /// This shit be 0 - splitter, splitter -> end (including splitter)
    /// </summary>
    public static Pair<List<T>> Split<T>(this List<T> list, int splitBeforeIndex)
    {
        // GetRange copies both halves, so 5 items split before 2 give one = items 0 and 1 and two
        // = items 2 to 4, and the source list is left unchanged.
        return new Pair<List<T>>() { one = list.GetRange(0, splitBeforeIndex), two = list.GetRange(splitBeforeIndex, list.Count - splitBeforeIndex) };
    }
    public delegate float FloatGetter<T>(T obj);
    public static float Sum<T>(this List<T> list, FloatGetter<T> floatGetter)
    {
        float sum = 0;
        foreach (T item in list)
        {
            sum += floatGetter(item);
        }
        return sum;
    }
    public static float Average<T>(this List<T> list, FloatGetter<T> floatGetter)
    {
        float sum = Sum(list, floatGetter);
        return sum / list.Count;
    }
    public static float StandardDeviation<T>(this List<T> list, FloatGetter<T> floatGetter)
    {
        float average = Average(list, floatGetter);
        float squareSum = 0;
        float difference = 0;
        foreach (T item in list)
        {
            difference = (floatGetter(item) - average);
            squareSum += difference * difference;
        }
        // Dividing by Count rather than Count - 1 makes this the population deviation.
        return Mathf.Sqrt(squareSum * (1f / list.Count));
    }
    public static float Min<T>(this List<T> list, FloatGetter<T> floatGetter)
    {
        // An empty list returns float.MaxValue here, and float.MinValue from Max.
        float min = float.MaxValue;
        foreach (T item in list)
        {
            min = Mathf.Min(floatGetter(item), min);
        }
        return min;
    }
    public static float Max<T>(this List<T> list, FloatGetter<T> floatGetter)
    {
        float max = float.MinValue;
        foreach (T item in list)
        {
            max = Mathf.Max(floatGetter(item), max);
        }
        return max;
    }
    public static float Range<T>(this List<T> list, FloatGetter<T> floatGetter)
    {
        float min = float.MaxValue;
        float max = float.MinValue;
        float value;
        foreach (T item in list)
        {
            value = floatGetter(item);
            min = Mathf.Min(value, min);
            max = Mathf.Max(value, max);
        }
        // On an empty list this is float.MinValue - float.MaxValue, which overflows to negative
        // infinity.
        return max - min;
    }
    public static int IndexOf<T>(this ICollection<T> list, Func<T, bool> checker)
    {
        // Counts positions in enumeration order and returns -1 when no item matches.
        int index = 0;
        foreach (T item in list)
        {
            if (checker(item))
                return index;
            index += 1;
        }
        return -1;
    }
}
public static class NumberListExtension
{
    public static float avg(this List<float> numbers)
    {
        // An empty list gives 0 / 0, which is NaN.
        return numbers.total() / numbers.Count;
    }
    public static float total(this List<float> numbers)
    {
        float ret = 0;
        foreach (var item in numbers)
        {
            ret += item;
        }
        return ret;
    }
}
