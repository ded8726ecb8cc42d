/*
 * Swings the object back and forth around its Awake position along displacement, reaching plus or
 * minus displacement. With speed 10, one full cycle takes about 0.63 seconds.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    // Properties

    public float speed = 10;
    public Vector3 displacement = new Vector3(1, 1, 1);

    // Attributes

    Vector3 startPosition;

    // Events

    void Awake() {
        startPosition = transform.position;
    }

    void Update() {
        transform.position = startPosition + Mathf.Sin(Time.time * speed) * displacement;
    }
}
