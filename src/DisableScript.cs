/*
 * Deactivates every listed GameObject once, when this component wakes, and skips null entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableScript : MonoBehaviour
{
    // Properties

    public List<GameObject> toDisable;

    // Events

    void Awake() {
        foreach(var go in toDisable) {
            if(go != null)
                go.SetActive(false);
        }
    }
}
