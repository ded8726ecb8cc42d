using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Multi Touch Filter is in charge of detecting some multi touch events.
/// </summary>
public interface IMultiTouchDetector {
    /// <summary>
    /// Handles when the user touches the screen with more than one
    /// finger.
    /// </summary>
    /// <param name="position">The initial positions.</param>
    GestureResult OnTouchStart(List<Vector2> position);

    /// <summary>
    /// Handles the moves the user makes with the fingers.
    /// </summary>
    /// <param name="position">The finger positions.</param>
    void OnTouchChange(List<Vector2> position);

    /// <summary>
    /// Handles the event when the user releases all the fingers.
    /// </summary>
    void OnTouchEnd();
}
