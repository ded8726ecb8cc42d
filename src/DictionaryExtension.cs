/*
 * Small Dictionary helpers that fold a lookup and an insert into one call. AddSafely and
 * SetGuaranteed differ only when the key already exists and no collision callback is given:
 * AddSafely then keeps the stored value and SetGuaranteed replaces it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DictionaryExtension
{
    public delegate V OnNew<V>();
    /// <summary>
    /// The factory runs only when the key is missing, so a costly default is built at most once per
    /// key.
    /// </summary>
    public static V GetOrSet<K, V>(this Dictionary<K, V> dict, K key, OnNew<V> getNewValue)
    {
        if (!dict.ContainsKey(key))
            dict.Add(key, getNewValue());
        return dict[key];
    }

    public static V GetOrDefault<K, V>(this Dictionary<K, V> dict, K key, V defaultValue)
    {
        V value;
        // TryGetValue does the check and the read in one lookup, and a missing key yields the
        // caller's defaultValue.
        return dict.TryGetValue(key, out value) ? value : defaultValue;
    }
    public delegate V OnCollision<V>(V inDictionary, V newValue);
    /// <summary>
    /// Override the old value or don't
    /// </summary>

    public static void AddSafely<K, V>(this Dictionary<K, V> dict, K key, V value, OnCollision<V> onCollision = null)
    {
        if (dict.ContainsKey(key))
        {
            if (onCollision == null)
                return;
            // The callback receives the stored value first and the incoming one second, and its
            // result becomes the stored value.
            dict[key] = onCollision(dict[key], value);
        }
        else
            dict.Add(key, value);
    }

    /// <summary>
    /// Overwrites the old value regardless
    /// </summary>
    public static void SetGuaranteed<K, V>(this Dictionary<K, V> dict, K key, V value, OnCollision<V> onCollision = null)
    {
        if (dict.ContainsKey(key))
        {
            if (onCollision == null)
                dict[key] = value;
            else
                dict[key] = onCollision(dict[key], value);
        }
        else
            dict.Add(key, value);
    }
}
