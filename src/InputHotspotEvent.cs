using System;
using UnityEngine;

/// <summary>
/// One entry of an InteractionHotspot's input list: inputs of its type go to the IInputListener on
/// its listener object.
/// </summary>
[Serializable]
public class InputHotspotEvent
{
    /// <summary>
    /// The entry's label in the inspector list, set by SetName.
    /// </summary>
    public string name;
    public InputType type;
    public GameObject listener;

    InteractionHotspot hotspot;
    IInputListener inputListener;

    /// <summary>
    /// Binds the entry to its hotspot and looks up the listener's IInputListener again, so a new
    /// listener takes effect. Without a listener, or one without the interface, results are
    /// dropped.
    /// </summary>
    public void Initialize(InteractionHotspot hotspot)
    {
        this.hotspot = hotspot;
        inputListener = listener != null ? listener.GetComponent<IInputListener>() : null;
    }

    public void OnStart(InputResult result)
    {
        if (inputListener != null)
            inputListener.OnInputStart(hotspot, result);
    }

    public void OnUpdate(InputResult result)
    {
        if (inputListener != null)
            inputListener.OnInputUpdate(hotspot, result);
    }

    public void OnEnd(InputResult result)
    {
        if (inputListener != null)
            inputListener.OnInputEnd(hotspot, result);
    }

    /// <summary>
    /// "ENTER > Desk" for type ENTER and a listener named Desk; the type alone without a listener.
    /// </summary>
    public void SetName()
    {
        name = type + (listener != null ? " > " + listener.name : string.Empty);
    }
}
