/*
 * Deactivates its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class Disable : MonoBehaviour
{
    // Events

    void Awake() {
        gameObject.SetActive(false);
    }
}
