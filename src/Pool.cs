/*
 * Reuses clones of prefabs instead of instantiating new ones each time. Free clones sit in a
 * static dictionary keyed by the original they were cloned from. get takes a clone from that list,
 * or instantiates and tags a new one, then places it under a requested parent. put and putChildren
 * return tagged clones to that list and park them under the PoolParent object, which is inactive,
 * so parked clones drop out of the active hierarchy. The many get overloads all end in the
 * five-argument GameObject version.
 */
using UnityEngine;
using System.Collections.Generic;
using HandyUnityLibrary;

public class Pool : SingletonBehaviour<Pool>
{
    // Properties

    static Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();

    // Attributes

    Transform inactivated;

    // Constructors

    // Events

    override protected void OnInitialize() {
        // Parking relies on this transform, which PoolParent.Get finds or creates. It is fetched
        // once, when the singleton initializes.
        inactivated = PoolParent.Get().transform;
    }

    override protected void OnEnabling() {

    }

    /// <summary>
    /// Runs from the singleton base's OnDestroy. The dictionary is static and outlives this
    /// component, so without clearing it, later get calls could pop clones that were destroyed
    /// here.
    /// </summary>
    override protected void OnDestroying() {
        // This forgets every free list. Clones already parked under the pool parent go with it.
        foreach(List<GameObject> parked in pool.Values)
            foreach(GameObject go in parked)
                Destroy(go);
        pool.Clear();
    }

    // Getting

    public static GameObject get(GameObject original) {
        // Each shorter overload fills in what is missing and forwards the call. The defaults are
        // zero position, identity rotation and unit scale, which mean no change relative to the
        // original.
        return get(original, Vector3.zero);
    }

    public static GameObject get(GameObject original, Vector3 position) {
        return get(original, position, Quaternion.identity);
    }

    public static GameObject get(GameObject original, Quaternion rotation) {
        return get(original, Vector3.zero, rotation);
    }

    public static GameObject get(GameObject original, Vector3 position, Vector3 scale) {
        return get(original, position, Quaternion.identity, scale);
    }

    public static GameObject get(GameObject original, Vector3 position, Quaternion rotation) {
        return get(original, position, rotation, Vector3.one);
    }

    public static GameObject get(GameObject original, Vector3 position, Quaternion rotation, Vector3 scale) {
        // Without a parent argument, the clone goes under the Pool singleton's own GameObject.
        return get(instance.gameObject, original.gameObject, position, rotation, scale);
    }

    public static T get<T>(T original) where T:Component {
        return get<T>(original, Vector3.zero);
    }

    public static T get<T>(T original, Vector3 position) where T : Component {
        return get<T>(original, position, Quaternion.identity);
    }

    public static T get<T>(T original, Quaternion rotation) where T : Component {
        return get<T>(original, Vector3.zero, rotation);
    }

    public static T get<T>(T original, Vector3 position, Vector3 scale) where T : Component {
        return get<T>(original, position, Quaternion.identity, scale);
    }

    public static T get<T>(T original, Vector3 position, Quaternion rotation) where T : Component {
        return get<T>(original, position, rotation, Vector3.one);
    }

    public static T get<T>(T original, Vector3 position, Quaternion rotation, Vector3 scale) where T : Component {
        // Clones the GameObject that carries original and returns the clone's component of type T,
        // fetched with GetComponent.
        return get(instance.gameObject, original.gameObject, position, rotation, scale).GetComponent<T>();
    }

    public static T get<T>(GameObject newParent, T original) where T : Component {
        return get<T>(newParent, original, Vector3.zero);
    }

    public static T get<T>(GameObject newParent, T original, Vector3 position) where T : Component {
        return get<T>(newParent, original, position, Quaternion.identity);
    }

    public static T get<T>(GameObject newParent, T original, Quaternion rotation) where T : Component {
        return get<T>(newParent, original, Vector3.zero, rotation);
    }

    public static T get<T>(GameObject newParent, T original, Vector3 position, Vector3 scale) where T : Component {
        return get<T>(newParent, original, position, Quaternion.identity, scale);
    }

    public static T get<T>(GameObject newParent, T original, Vector3 position, Quaternion rotation) where T : Component {
        return get<T>(newParent, original, position, rotation, Vector3.one);
    }

    public static T get<T>(GameObject newParent, T original, Vector3 position, Quaternion rotation, Vector3 scale) where T : Component {
        return get(newParent.gameObject, original.gameObject, position, rotation, scale).GetComponent<T>();
    }

    public static T get<T>(Component newParent, T original) where T : Component {
        return get<T>(newParent, original, Vector3.zero);
    }

    public static T get<T>(Component newParent, T original, Vector3 position) where T : Component {
        return get<T>(newParent, original, position, Quaternion.identity);
    }

    public static T get<T>(Component newParent, T original, Quaternion rotation) where T : Component {
        return get<T>(newParent, original, Vector3.zero, rotation);
    }

    public static T get<T>(Component newParent, T original, Vector3 position, Vector3 scale) where T : Component {
        return get<T>(newParent, original, position, Quaternion.identity, scale);
    }

    public static T get<T>(Component newParent, T original, Vector3 position, Quaternion rotation) where T : Component {
        return get<T>(newParent, original, position, rotation, Vector3.one);
    }

    public static T get<T>(Component newParent, T original, Vector3 position, Quaternion rotation, Vector3 scale) where T : Component {
        // A Component parent stands for the GameObject it is attached to.
        return get(newParent.gameObject, original.gameObject, position, rotation, scale).GetComponent<T>();
    }

    public static GameObject get(Component newParent, GameObject original) {
        return get(newParent, original, Vector3.zero);
    }

    public static GameObject get(Component newParent, GameObject original, Vector3 position) {
        return get(newParent, original, position, Quaternion.identity);
    }

    public static GameObject get(Component newParent, GameObject original, Quaternion rotation) {
        return get(newParent, original, Vector3.zero, rotation);
    }

    public static GameObject get(Component newParent, GameObject original, Vector3 position, Vector3 scale) {
        return get(newParent, original, position, Quaternion.identity, scale);
    }

    public static GameObject get(Component newParent, GameObject original, Vector3 position, Quaternion rotation) {
        return get(newParent, original, position, rotation, Vector3.one);
    }

    public static GameObject get(Component newParent, GameObject original, Vector3 position, Quaternion rotation, Vector3 scale) {
        return get(newParent.gameObject, original.gameObject, position, rotation, scale);
    }

    public static GameObject get(GameObject newParent, GameObject original) {
        return get(newParent, original, Vector3.zero);
    }

    public static GameObject get(GameObject newParent, GameObject original, Vector3 position) {
        return get(newParent, original, position, Quaternion.identity);
    }

    public static GameObject get(GameObject newParent, GameObject original, Quaternion rotation) {
        return get(newParent, original, Vector3.zero, rotation);
    }

    public static GameObject get(GameObject newParent, GameObject original, Vector3 position, Vector3 scale) {
        return get(newParent, original, position, Quaternion.identity, scale);
    }

    public static GameObject get(GameObject newParent, GameObject original, Vector3 position, Quaternion rotation) {
        return get(newParent, original, position, rotation, Vector3.one);
    }

    public static GameObject get(GameObject newParent, GameObject original, Vector3 position, Quaternion rotation, Vector3 scale) {
        // Lists are keyed by the original's reference, so each prefab has its own free list,
        // created empty on first request.
        if(!pool.ContainsKey(original)) {
            pool.Add(original, new List<GameObject>());
        }

        GameObject go;
        if(pool[original].Count>0) {
            go = pool[original].Pop();
        } else {
            go = Object.Instantiate(original);

            // Only freshly made clones get the PoolableObject tag. Its parent field records the
            // original, which put later uses as the key to return the clone to the right list.
            PoolableObject poolable = go.AddComponent<PoolableObject>();
            poolable.parent = original;
        }


        // Moving a reused clone out from under the inactive pool parent is what brings it back
        // into the active hierarchy. get never calls SetActive, so a clone whose own active flag
        // is off stays hidden.
        go.transform.SetParent(newParent.transform);
        // Placement is relative to the original's own local transform. An original at local
        // position (0,1,0) requested at (2,0,0) ends at (2,1,0) in the new parent's space, and its
        // rotation is the original's local rotation followed by the requested one.
        go.transform.localScale = original.transform.localScale.times(scale);
        go.transform.localPosition = original.transform.localPosition + position;
        go.transform.localRotation = original.transform.localRotation * rotation;

        return go;
    }

    // Putting

    public static void put(PoolableObject poolable) {
        // Without a Pool singleton, nothing is parked and the object stays where it is.
        if(instance==null)
            return;

        // The tag's parent picks the list, which is made if missing. Nothing checks whether the
        // clone is already listed, so each call adds another entry.
        pool.GetOrSet(poolable.parent, () => new List<GameObject>()).Add(poolable.gameObject);
        // Parking under the inactive pool parent hides the clone without changing its own active
        // flag.
        poolable.transform.SetParent(instance.inactivated);
    }

    public static void put(Component poolable) {
        // Objects not made by get carry no PoolableObject and are left alone.
        PoolableObject poolableObject = poolable.GetComponent<PoolableObject>();

        if(poolableObject != null)
            put(poolableObject);
    }

    public static void put(GameObject poolable) {
        PoolableObject poolableObject = poolable.GetComponent<PoolableObject>();

        if(poolableObject != null)
            put(poolableObject);
    }

    public static void putChildren(Component parent) {
        var parentPoolableObject = parent.GetComponent<PoolableObject>();
        // The search includes inactive descendants and the parent's own tag. Skipping that tag
        // means only the descendants are put, while the parent stays where it is.
        var poolables = parent.GetComponentsInChildren<PoolableObject>(true);

        foreach(var poolable in poolables) {
            if(poolable == parentPoolableObject)
                continue;

            put(poolable);
        }
    }

    public static void putChildren(GameObject parent) {
        var parentPoolableObject = parent.GetComponent<PoolableObject>();
        var poolables = parent.GetComponentsInChildren<PoolableObject>(true);

        foreach(var poolable in poolables) {
            if(poolable == parentPoolableObject)
                continue;

            put(poolable);
        }
    }
}
