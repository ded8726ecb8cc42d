/*
 * Static helpers for fetching a component with a scene-search fallback and for picking a seeded,
 * weighted random index.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlvaBex : MonoBehaviour
{
    public static T FindObjectIfNull<T> (T obj) where T : MonoBehaviour
    {
        return obj != null ? obj : FindObjectOfType<T>();
    }

    public static int GetRandomWeightedIndex(List<int> weights, int seed)
    {
        // Reseeds Unity's shared generator, so a seed repeats its pick; weights 2,3,5 with a draw
        // of 4 return index 1.
        Random.InitState(seed);

        int totalWeight = 0;

        foreach (int weight in weights)
        {
            totalWeight += weight;
        }

        int randomValue = Random.Range(0, totalWeight);

        for (int i = 0; i < weights.Count; i++)
        {
            randomValue -= weights[i];

            if (randomValue < 0)
            {
                return i;
            }
        }
 
        return weights.Count - 1;
    }
}
