/*
 * Polls go.activeInHierarchy every LateUpdate and fires onEnable or onDisable when it differs from
 * the last value seen. Awake records the starting state, so that state fires nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameObjectMonitoring : MonoBehaviour {
    // Properties

    public GameObject go;
    public UnityEvent onEnable;
    public UnityEvent onDisable;

    // Attributes

    bool state;

    // Events

    void Awake() {
        state = go.activeInHierarchy;
    }

    void LateUpdate() {
        if(state != go.activeInHierarchy) {
            state = go.activeInHierarchy;

            if(state) {
                onEnable.Invoke();
            } else {
                onDisable.Invoke();
            }
        }
    }
}
