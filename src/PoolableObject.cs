/*
 * Tags a pooled clone with the original it was cloned from.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour {
    public GameObject parent;
}
