/*
 * Holds a list of singleton components and registers itself in a static list of managers. Its
 * Awake, or the first FindAndAdd call that reaches it, drops null entries and initializes each
 * listed singleton once. FindAndAdd fills a singleton type's instance list from every registered
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;
using HandyUnityLibrary;

public class SingletonManager : MonoBehaviour
{
    // Properties

    public List<InternalSingletonBaseMethodsBehaviour> singletons = new List<InternalSingletonBaseMethodsBehaviour>();

    static List<SingletonManager> managers = new List<SingletonManager>();

	// Editor Properties

	public int singletonsFound;
	public bool initializedAllSingletons;

	// Methods

	void InitializeAllSingletons() {
		if(initializedAllSingletons)
			return;

		initializedAllSingletons = true;

		singletons.RemoveAll(item => item == null);
		foreach(var singleton in singletons) {
			singleton.Initialize();
		}
	}

    // Events

    void Awake() {
        managers.Add(this);
		InitializeAllSingletons();
    }

    public static void FindAndAdd<T>(List<T> toFill) where T : MonoBehaviour {
        foreach(var manager in managers) {
			manager.InitializeAllSingletons();
            foreach(var singleton in manager.singletons) {
                // Entries of other types and destroyed ones are skipped.
                if(singleton is T && singleton) {
                    toFill.AddUnique(singleton as T);
                }
            }
        }
    }

    private void OnDestroy() {
        managers.Remove(this);
        singletons.Clear();
    }
}
