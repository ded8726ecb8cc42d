/*
 * Routes input and gesture results to configured event entries. Each Send method walks its list,
 * forwards the result only to entries whose type equals the result's type, and logs every
 * delivery. Entries are bound to this hotspot in Awake, again on each OnEnable, and whenever
 * SetListener assigns them a listener. After OnDestroy, every Send method returns without
 * forwarding. In the editor, selecting the object refreshes entry names and the message field.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.Events;

public class InteractionHotspot : MonoBehaviour
{
	/* "Book keeping" */
	[ReadOnly]
	public string message; // Debug message that will be set for the developer to know what's wrong with the Hotspot, may occur in setting the Collider
	/// <summary>
	/// Set only in OnDestroy and checked by Invariant.
	/// </summary>
	bool destroyed;

	/* Script interface */
	public List<InputHotspotEvent> input = new List<InputHotspotEvent>();

	public List<GestureHotspotEvent> gestures = new List<GestureHotspotEvent>();

	void Awake()
	{
		foreach (var e in input)
			e.Initialize(this);

		foreach (var e in gestures)
			e.Initialize(this);
	}

	void OnEnable()
	{
		// Entries are rebound on every enable. On first activation Unity runs Awake and then
		// OnEnable, so entries are initialized twice.
		Awake();
	}

	void OnDestroy()
	{
		destroyed = true;
	}

	public void SetListener(GameObject listener)
	{
		// A listener is assigned to gesture entries only if it has an IGestureListener component,
		// and to input entries only if it has an IInputListener; it can get both lists. Every
		// entry in a list receives the same listener.
		if (listener.GetComponent<IGestureListener>() != null)
			foreach (var e in gestures)
			{
				e.listener = listener;
				e.Initialize(this);
			}
		if (listener.GetComponent<IInputListener>() != null)
			foreach (var e in input)
			{
				e.listener = listener;
				e.Initialize(this);
			}
	}

	bool Invariant() // A method to check if the class is in a valid state
	{
		return !destroyed;
	}

	/* Input senders */
	public void SendInputStart(InputResult result)
	{
		if (!Invariant())
			return;

		foreach (var e in input)
		{
			// Several entries may share a type; each one receives the result, in list order.
			if (e.type != result.type)
				continue;

			// The listener test uses Unity object truthiness, so an unassigned or destroyed
			// listener leaves out the name suffix.
			Debug.Log(gameObject.name + (e.listener ? "~" + e.listener.name : string.Empty) + ".SendInputStart(" + e.type + ")");
			e.OnStart(result);
		}
	}

	public void SendInputUpdate(InputResult result)
	{
		if (!Invariant())
			return;

		foreach (var e in input)
		{
			if (e.type != result.type)
				continue;

			Debug.Log(gameObject.name + (e.listener ? "~" + e.listener.name : string.Empty) + ".SendInputUpdate(" + e.type + ")");
			e.OnUpdate(result);
		}
	}

	public void SendInputEnd(InputResult result)
	{
		if (!Invariant())
			return;

		foreach (var e in input)
		{
			if (e.type != result.type)
				continue;

			Debug.Log(gameObject.name + (e.listener ? "~" + e.listener.name : string.Empty) + ".SendInputEnd(" + e.type + ")");
			e.OnEnd(result);
		}
	}

	/* Gestures sender */
	public void SendGestureResult(GestureResult result)
	{
		if (!Invariant())
			return;

		foreach (var e in gestures)
		{
			if (e.type != result.type)
				continue;

			Debug.Log(gameObject.name + (e.listener ? "~" + e.listener.name : string.Empty) + ".SendGestureResult(" + e.type + ")");
			e.OnResult(result);
		}
	}

	public void SendGestureRevoked(GestureResult revokedResult)
	{
		if (!Invariant())
			return;

		foreach (var e in gestures)
		{
			if (e.type != revokedResult.type)
				continue;

			Debug.Log(gameObject.name + (e.listener ? "~" + e.listener.name : string.Empty) + ".SendGestureRevoked(" + e.type + ")");
			e.OnRevoked(revokedResult);
		}
	}

	public void SendGestureFinished(GestureResult finishedResult)
	{
		if (!Invariant())
			return;

		foreach (var e in gestures)
		{
			if (e.type != finishedResult.type)
				continue;

			Debug.Log(gameObject.name + (e.listener ? "~" + e.listener.name : string.Empty) + ".SendGestureFinished(" + e.type + ")");
			e.OnFinished(finishedResult);
		}
	}

	public void SendGestureCanceled(GestureResult canceledResult)
	{
		if (!Invariant())
			return;

		foreach (var e in gestures)
		{
			if (e.type != canceledResult.type)
				continue;

			Debug.Log(gameObject.name + (e.listener ? "~" + e.listener.name : string.Empty) + ".SendGestureCanceled(" + e.type + ")");
			e.OnCanceled(canceledResult);
		}
	}

	/*
		Editor considerations
	*/

	void OnDrawGizmosSelected()
	{
		// Null entries are skipped before SetName.
		foreach (var e in gestures)
			if (e != null)
				e.SetName();
		foreach (var e in input)
			if (e != null)
				e.SetName();

		// Either a Collider2D or a RectTransform on this object counts as ready.
		if (gameObject.GetComponent<Collider2D>() == null && GetComponent<RectTransform>() == null)
			message = "MISSING 2D COLLIDER or CANVAS ELEMENTS!";
		else
			message = "All seems fine and ready to be used";
	}
}
