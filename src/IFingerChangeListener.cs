using UnityEngine;

/// <summary>
/// This interfacs is intented to listen changes on the physical finger map.
/// Each pressed finger is translated into a virtual finger that has timestamp
/// attached to the starting of the link with the real finger.
/// </summary>
public interface IFingerChangeListener {

    /// <summary>
    /// Called when a virtual finger ior has been detected.
    /// </summary>
    /// <param name="finger">The finger that was pressed.</param>
    /// <param name="position">The finger position on the screen.</param>
    void OnFingerPressed(FingerMetrics finger, Vector2 position);

    /// <summary>
    /// Called when a virtual finger has been moved.
    /// </summary>
    /// <param name="finger">The finger that has been moved.</param>
    /// <param name="position">The new finger position.</param>
    void OnFingerMoved(FingerMetrics finger, Vector2 position);

    /// <summary>
    /// Called when a virtual finger has been released.
    /// </summary>
    /// <param name="finger">The virtual finger that has been released.</param>
    /// <param name="position">The finger position on the scree.</param>
    void OnFingerReleased(FingerMetrics finger, Vector2 position);

    /// <summary>
    /// Called when the virtual finger state has been updated. This call will
    /// happen after all the fingers <c>Update</c> function has been executed.
    /// </summary>
    void OnFingersUpdated();
}
