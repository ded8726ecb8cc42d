/*
 * Provides one shared parent for parked pool clones. Get returns the cached instance, else one
 * found in the scene, else a new POOL object. Awake keeps it across scene loads and deactivates
 * it, which hides its children.
 */
using UnityEngine;

public class PoolParent : MonoBehaviour {
    // Attributes

    static PoolParent instance;

    // Constructors

    PoolParent() {
        instance = this;
    }

    // Events

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
        gameObject.SetActive(false);
    }

    // Methods

    public static PoolParent Get() {
        if(instance == null)
            instance = GameObject.FindObjectOfType<PoolParent>();
        if(instance == null) {
            instance = new GameObject {
                name = "POOL"
            }.AddComponent<PoolParent>();
        }

        return instance;
    }

    void OnDestroy() {
        instance = null;
    }
}
