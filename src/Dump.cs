/*
 * A holder transform that static helpers use as the default parent for reparented or spawned
 * objects. Awake stores this component's transform in a static property, so it must run before any
 * overload that relies on sTransform; a later instance's Awake replaces the stored transform. The
 * me overloads reparent an existing object, while the spawn overloads instantiate a template. The
 * lifetime variants also add a DumpTimer that destroys the object after a delay.
 */
using UnityEngine;

public class Dump : MonoBehaviour
{
	void Awake ()
    {
		sTransform = transform;
	}

	/// <summary>
	/// Shared by all static members. It stays unset until some instance's Awake has run.
	/// </summary>
	private static Transform sTransform { get; set; }
	
    #region Add
    public static void me(Transform t)
    {
		// Assigning parent directly keeps the object's world position.
		t.transform.parent = sTransform;
	}
	
	public static void me(GameObject go)
    {
        me(go.transform);
	}
	
	public static void me(MonoBehaviour mb)
    {
        me(mb.transform);
	}

    /// <summary>
    /// The lifetime overloads reparent first, then attach a fresh DumpTimer, so calling one twice
    /// on the same object adds two timers.
    /// </summary>
    public static void me(Transform t, float lifeTime)
    {
        me(t);
		setLifeTime(t.gameObject, lifeTime);
	}
	
    public static void me(GameObject go, float lifeTime)
    {
        me(go.transform, lifeTime);
	}
	
    public static void me(MonoBehaviour mb, float lifeTime)
    {
        me(mb.transform, lifeTime);
	}
	
	public static void me(Transform t, float minLifeTime, float maxLifeTime)
    {
        me(t);
		setLifeTime(t.gameObject, minLifeTime, maxLifeTime);
	}
	
	public static void me(GameObject go, float minLifeTime, float maxLifeTime)
    {
        me(go.transform, minLifeTime, maxLifeTime);
	}
	
	public static void me(MonoBehaviour mb, float minLifeTime, float maxLifeTime)
    {
        me(mb.transform, minLifeTime, maxLifeTime);
	}
	
	private static void setLifeTime(GameObject go, float lifeTime)
    {
		DumpTimer dt = go.AddComponent<DumpTimer>();
        dt.SetLifetime(lifeTime);
	}
	
	private static void setLifeTime(GameObject go, float minLifeTime, float maxLifeTime)
    {
		DumpTimer dt = go.AddComponent<DumpTimer>();
		dt.SetLifetime(minLifeTime, maxLifeTime);
	}
	#endregion

    #region Spawn
    public static GameObject spawn(Transform parent, GameObject template, Vector3 position, Quaternion rotation, Vector3 scale)
    {
		// The parent is set before the pose, so rotation is applied in world space while position
		// and scale are local to the parent.
		GameObject go = Instantiate(template);
		go.transform.parent = parent;
		go.transform.rotation = rotation;
		go.transform.localPosition = position;
		go.transform.localScale = scale;
		return go;
	}

	public static GameObject spawn(Transform parent, GameObject template, float lifeTime)
    {
		// Overloads without a position pass the template's world position as a local one. Example:
		// under a parent at (10,0,0) with no rotation and unit scale, a template at world (1,2,3)
		// lands at world (11,2,3).
		GameObject go = spawn(parent, template, template.transform.position, template.transform.rotation, template.transform.localScale);
        setLifeTime(go, lifeTime);
		return go;
	}
	
	public static GameObject spawn(Transform parent, GameObject template)
    {
		return spawn(parent, template, template.transform.position, template.transform.rotation, template.transform.localScale);
	}
	
	public static GameObject spawn(GameObject template)
    {
		// Uses the holder as the parent, so these overloads depend on a Dump instance having
		// awoken.
		return spawn(sTransform, template);
	}
	
	public static GameObject spawn(GameObject template, float lifeTime)
    {
		return spawn(sTransform, template, lifeTime);
	}

	public static GameObject spawn(Transform parent, GameObject template, Vector3 position, float lifeTime)
    {
		GameObject go = spawn(parent, template, position, template.transform.rotation, template.transform.localScale);
        setLifeTime(go, lifeTime);
		return go;
	}

	public static GameObject spawn(Transform parent, GameObject template, Vector3 position)
    {
		return spawn(parent, template, position, template.transform.rotation, template.transform.localScale);
	}
	
	public static GameObject spawn(GameObject template, Vector3 position)
    {
		return spawn(sTransform, template, position);
	}
	
	public static GameObject spawn(GameObject template, Vector3 position, float lifeTime)
    {
		return spawn(sTransform, template, position, lifeTime);
	}

	public static GameObject spawn(Transform parent, GameObject template, Vector3 position, Vector3 scale, float lifeTime)
    {
		GameObject go = spawn(parent, template, position, template.transform.rotation, scale);
        setLifeTime(go, lifeTime);
		return go;
	}
	
	public static GameObject spawn(Transform parent, GameObject template, Vector3 position, Vector3 scale)
    {
		return spawn(parent, template, position, template.transform.rotation, scale);
	}
	
	public static GameObject spawn(GameObject template, Vector3 position, Vector3 scale)
    {
		return spawn(sTransform, template, position, scale);
	}
	
	public static GameObject spawn(GameObject template, Vector3 position, Vector3 scale, float lifeTime)
    {
		return spawn(sTransform, template, position, scale, lifeTime);
	}
	#endregion
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so childCount does not shrink during the loop
	/// and every child gets queued.
	/// </summary>
	public static void empty ()
    {
		for(int i=0; i<sTransform.childCount; i++)
        {
			Destroy(sTransform.GetChild(i).gameObject);
		}
	}
}
