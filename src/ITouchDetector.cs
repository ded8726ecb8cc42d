using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This interface handles the invocation of the setup functions used by
/// the detector filters that connect the <c>FingerMetrics</c> and the
/// <c>GestureResult</c> produced for interaction hotspots.
/// 
/// Gestures represent common interaction with touch and some multi touch
/// devices. They are build above <c>FingerMetrics</c> which represent the
/// atomic interaction with them and it takes into account the timestamp at
/// which it starts to track an specific finger.
/// </summary>
public interface ITouchDetector {

    /// <summary>
    /// Set the current touch filter settings.
    /// </summary>
    /// <param name="settings">The new settings.</param>
    void SetSettings(GestureSettings settings);

    /// <summary>
    /// Validates that the field values for the filter are correctly set
    /// before any Touch event is started.
    /// </summary>
    /// <returns><c>true</c>, if the debug invariant holds, <c>false</c>
    /// otherwise.</returns>
    bool Invariant();

    /// <summary>
    /// Set the initial state of the filter to invoke <c>Update</c>
    /// or any other logic statements.
    /// </summary>
    /// <param name="metrics">the current finger states.</param>
    /// <returns>The current gesture recognized at the end of the
    /// call.</returns>
    GestureResult Setup(List<FingerMetrics> metrics);

    /// <summary>
    /// Intended to be used to check the requirements to detect a
    /// gesture for the first time. It is usually called when a finger
    /// touches the screen, moves, etc.
    /// </summary>
    void OnTouchStart();

    /// <summary>
    /// Intended to be used to update the state of the detector.
    /// Usually, it is called when fingers move or for a long time.
    /// </summary>
    void OnTouchChange();

    /// <summary>
    /// Called when a gesture is finished. Usually, it is called
    /// when the fingers are released.
    /// </summary>
    void OnTouchEnd();
}
