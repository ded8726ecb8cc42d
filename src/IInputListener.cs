using UnityEngine;

/// <summary>
/// This interface is used to listen to the status of an input.
/// </summary>
public interface IInputListener {

    /// <summary>
    /// The event is called when the input key is pressed.
    /// </summary>
    /// <param name="hotspot">The interactive hotspot.</param>
    /// <param name="result">The input result.</param>
    void OnInputStart(InteractionHotspot hotspot, InputResult result);

    /// <summary>
    /// This event is called when the input value is updated.
    /// </summary>
    /// <param name="hotspot">The interactive hotspot.</param>
    /// <param name="result">The input result.</param>
    void OnInputUpdate(InteractionHotspot hotspot, InputResult result);

    /// <summary>
    /// The events is called when the input value is released.
    /// </summary>
    /// <param name="hotspot">The interactive hotspot.</param>
    /// <param name="result">The detected input.</param>
    void OnInputEnd(InteractionHotspot hotspot, InputResult result);
}
