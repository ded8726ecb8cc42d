using System;
using UnityEngine;

/// <summary>
/// One entry of an InteractionHotspot's gesture list: gestures of its type go to the
/// IGestureListener on its listener object.
/// </summary>
[Serializable]
public class GestureHotspotEvent
{
    /// <summary>
    /// The entry's label in the inspector list, set by SetName.
    /// </summary>
    public string name;
    public GestureType type;
    public GameObject listener;

    InteractionHotspot hotspot;
    IGestureListener gestureListener;

    /// <summary>
    /// Binds the entry to its hotspot and looks up the listener's IGestureListener again, so a new
    /// listener takes effect. Without a listener, or one without the interface, results are
    /// dropped.
    /// </summary>
    public void Initialize(InteractionHotspot hotspot)
    {
        this.hotspot = hotspot;
        gestureListener = listener != null ? listener.GetComponent<IGestureListener>() : null;
    }

    public void OnResult(GestureResult result)
    {
        if (gestureListener != null)
            gestureListener.OnGestureResult(hotspot, result);
    }

    public void OnRevoked(GestureResult result)
    {
        if (gestureListener != null)
            gestureListener.OnGestureRevoked(hotspot, result);
    }

    public void OnFinished(GestureResult result)
    {
        if (gestureListener != null)
            gestureListener.OnGestureFinished(hotspot, result);
    }

    public void OnCanceled(GestureResult result)
    {
        if (gestureListener != null)
            gestureListener.OnGestureCanceled(hotspot, result);
    }

    /// <summary>
    /// "TAP > Desk" for type TAP and a listener named Desk; the type alone without a listener.
    /// </summary>
    public void SetName()
    {
        name = type + (listener != null ? " > " + listener.name : string.Empty);
    }
}
