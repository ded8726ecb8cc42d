/*
 * On Awake, it activates every direct child of this object when allChildren is set, then every
 * listed GameObject, skipping null entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableSript : MonoBehaviour
{
    // Properties

    public List<GameObject> toEnable;
    public bool allChildren;

    // Events

    void Awake() {
        if(allChildren) {
            foreach(Transform child in transform) {
                child.gameObject.SetActive(true);
            }
        }

        foreach(var go in toEnable) {
            if(go != null)
                go.SetActive(true);
        }
    }
}
