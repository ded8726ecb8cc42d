using UnityEngine;

/// <summary>
/// Interface used to listen the status of a gesture.
/// </summary>
public interface IGestureListener {

    /// <summary>
    /// The event is called when a gesture is actively spotted.
    /// </summary>
    /// <param name="hotspot">The interactive hotspot.</param>
    /// <param name="activeResult">The detected gesture.</param>
    void OnGestureResult(InteractionHotspot hotspot, GestureResult activeResult);

    /// <summary>
    /// This event is called when a gesture is not actively spotted.
    /// </summary>
    /// <param name="hotspot">The interactive hotspot.</param>
    /// <param name="revokedResult">The revoked gesture.</param>
    void OnGestureRevoked(InteractionHotspot hotspot, GestureResult revokedResult);

    /// <summary>
    /// This event is called when the gesture spotted was cancelled because of
    /// some action was triggered.
    /// </summary> 
    /// <param name="hotspot">The interactive hotspot.</param>
    /// <param name="canceledResult">The cancelled gesture.</param>
    void OnGestureCanceled(InteractionHotspot hotspot, GestureResult canceledResult);

    /// <summary>
    /// The event is called when the gesture has been finished. After that,
    /// the filter have to be returned to the initial state.
    /// </summary>
    /// <param name="hotspot">The interactive hotspot.</param>
    /// <param name="finishedResult">The finished gesture.</param>
    void OnGestureFinished(InteractionHotspot hotspot, GestureResult finishedResult);
}
