using UnityEngine;

public static class Timeg
{
    /// <summary>
    /// The share of the remaining gap to close this frame when easing toward a target at speed per
    /// second: speed * Time.deltaTime, capped at 1 so a long frame lands on the target instead of
    /// passing it. Speed 8 at 60 frames per second gives about 0.133.
    /// </summary>
    public static float safeDelta(float speed)
    {
        return Mathf.Clamp01(speed * Time.deltaTime);
    }
}
