using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// OnInitialize runs once, before the first OnEnabling, whether it is reached through OnEnable or
/// an early Initialize call.
/// </summary>
public abstract class InternalSingletonBaseMethodsBehaviour : MonoBehaviour
{
	private bool initialized;

    // Methods

    protected abstract void OnInitialize();

    protected abstract void OnEnabling();

    protected abstract void OnDestroying();

    protected virtual void OnAwakening() {

    }

    /// <summary>
    /// OnEnabling runs on every enable; initialization happens only the first time.
    /// </summary>
    private void OnEnable() {
        if(!initialized) {
            Initialize();
        }

        OnEnabling();
    }

    /// <summary>
    /// A quick way to assure Initialize is called before using this object.
    /// </summary>
    public void Initialize() {
        if(!initialized) {
            // The flag is set before OnInitialize, so a nested Initialize call from inside it does
            // nothing.
            initialized = true;
            OnInitialize();
        }
    }
}

/// <summary>
/// Generates a singleton reference to the inheriting component that is visible and accessible anywhere.
/// </summary>
public abstract class SingletonBehaviour<T> : InternalSingletonBaseMethodsBehaviour where T : MonoBehaviour
{
    // Properties

    /// <summary>
    /// The current reference to the singleton. Assigned only with each instance's Awake, but procrastinated lazily, when not initially assigned.
    /// </summary>
    protected static List<T> instances = new List<T>();

    /// <summary>
    /// Static fields here exist once per T, so each singleton type keeps its own list.
    /// </summary>
    private static int instanceSearcher;

    static bool enableLogging = true;

    /// <summary>
    /// Alias for calling get properly.
    /// </summary>
    protected static T instance {
        get{ return Get(); }
    }

    // Constructors

    protected SingletonBehaviour() {
    }

    // Methods (Events)

    void Awake() {
		// On the first Awake, instances listed in a SingletonManager are pulled in before this one
		// adds itself, keeping their order.
		if(instances.Count == 0) {
            ObtainInstancesFromManager();
        }

        // The warning fires only for instances that no SingletonManager lists.
        if(!instances.Contains(this as T)) {
            instances.Add(this as T);

            if(enableLogging)
	            Debug.LogWarning("Instance of " + typeof(T)+" is awakening, but was not included within the SingletonManager. Please update the SingletonManager if this object should be present in the scene at all times.");
        }

        if(instances.Count > 1 && enableLogging)
            Debug.LogWarning("Multiple instances of " + typeof(T) + " exist. We hope you are properly managing which one is active and important at a given moment? Use the SendSingletonToFront and SendSingletonToBack methods to have extra influence on the order of singleton checking.");

        OnAwakening();
    }

    static void ObtainInstancesFromManager() {
        SingletonManager.FindAndAdd(instances);
    }

	// Methods (State checking)

	public static bool Exists() {
		// true suppresses the error log when nothing is found.
		if(instances.Count == 0) {
            if(!SearchInstances(true))
                return false;
		}

        return Get() != null;
	}

	// Methods (Get)

    /// <summary>
    /// Obtains the current reference to the singleton. If it has not been assigned yet, it lazily assigns it during this call.
    /// </summary>
    public static T Get() {
        if(instances.Count == 0) {
            if(!SearchInstances(false))
                return null;
        }

		if(instances.Count == 1) {
            return EnsureGet(instances[0]);
        }

        // With several instances, the first one active in the hierarchy in list order wins,
        // otherwise the first entry. SendSingletonToFront and SendSingletonToBack change that
        // order. A destroyed entry met on the way goes to EnsureGet, which drops it and retries.
        instanceSearcher = 0;
        while(instanceSearcher < instances.Count) {
            if(!instances[instanceSearcher] || instances[instanceSearcher].gameObject.activeInHierarchy) {
                return EnsureGet(instances[instanceSearcher]);
            }

            instanceSearcher++;
        }

        return EnsureGet(instances[0]);
    }

    static bool SearchInstances(bool checkingIfExists) {
        // Manager lists are tried first. Otherwise FindObjectsOfType replaces the list; it finds
        // only active objects.
        SingletonManager.FindAndAdd(instances);
        if(instances.Count > 0) {
			if(instances.Count == 1) {
				if(enableLogging)
	                Debug.LogWarning("Instance of " + typeof(T) + " was not yet set. Found it within the singleton manager, though!");
			} else {
				if(enableLogging)
	                Debug.LogWarning("Instances of " + typeof(T) + " were not yet set. Found " + instances.Count + " within the singleton manager, though!");
			}

            return true;
        } else {
            instances = new List<T>(FindObjectsOfType<T>());
            if(instances.Count > 0) {
                if(instances.Count == 1) {
                    if(enableLogging)
                        Debug.LogWarning("Instance of " + typeof(T) + " was not yet set.  Found it by heavy searching, though! Please update the SingletonManager.");
                } else {
                    if(enableLogging)
                        Debug.LogError("Instances of " + typeof(T) + " were not yet set. Found " + instances.Count + " by heavy searching, though! Please update the SingletonManager.");
                }
                return true;
            } else {
                if(enableLogging && !checkingIfExists)
                    Debug.LogError("An instance for " + typeof(T) + " does not exist.");
                return false;
            }
        }
    }

    static T EnsureGet(T obj) {
        // Unity's bool test is false for a destroyed object whose reference is still listed.
        if(obj)
            return obj;

        if(instances.Contains(obj)) {
            if(enableLogging)
                Debug.LogWarning("A listed instance for " + typeof(T) + " was probably destroyed but not removed from the list, because it had never been active. We'll remove it now, and retry the Get().");
            instances.Remove(obj);
            // Each retry removes one dead entry, so the recursion ends.
            return Get();
        }

        if(enableLogging)
            Debug.LogError("A listed instance for " + typeof(T) + " was invalid and not listed..? Well, that's one weird bug. Perhaps something's up with your memory. Idk. Sorry. This has never happened before, and should literally NEVER happen.");
        return null;
    }

    public void SendSingletonToFront() {
        if(instances.Contains(this as T)) {
            instances.Remove(this as T);
            instances.Insert(0, this as T);
        }
    }

    public void SendSingletonToBack() {
        if(instances.Contains(this as T)) {
            instances.Remove(this as T);
            instances.Add(this as T);
        }
    }

	private void OnDestroy() {
		OnDestroying();
        // The instance leaves the list only when OnDestroy runs. Unity skips that for objects that
        // were never active, which EnsureGet handles.
        instances.Remove(this as T);
	}
}
