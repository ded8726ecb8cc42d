using System;
using UnityEngine;

/// <summary>
/// Whether one part of a transform (position, rotation or scale) takes part in a MoveScript
/// transition, and the curve that eases it from start to end. The presets fill the curve with
/// AnimationCurveExtension's shapes.
/// </summary>
[Serializable]
public class TransitionSettings
{
    public bool enabled;
    public AnimationCurve curve = new AnimationCurve();

    /// <summary>
    /// The curve maps percent to progress. Progress is not clamped, so the bouncy presets carry the
    /// value past from and to before it settles.
    /// </summary>
    public Vector3 Evaluate(Vector3 from, Vector3 to, float percent)
    {
        return Vector3.LerpUnclamped(from, to, curve.Evaluate(percent));
    }

    public Quaternion Evaluate(Quaternion from, Quaternion to, float percent)
    {
        return Quaternion.SlerpUnclamped(from, to, curve.Evaluate(percent));
    }

    public void SetInModerate()
    {
        curve.setEaseInModerate();
    }

    public void SetInStrong()
    {
        curve.setEaseInStrong();
    }

    public void SetInBouncyStrong()
    {
        curve.setEaseInStrongBouncy();
    }

    public void SetOutModerate()
    {
        curve.setEaseOutModerate();
    }

    public void SetOutStrong()
    {
        curve.setEaseOutStrong();
    }

    public void SetOutBouncyStrong()
    {
        curve.setEaseOutStrongBouncy();
    }

    public void SetInOutModerate()
    {
        curve.setEaseInOutModerate();
    }

    public void SetInOutStrong()
    {
        curve.setEaseInOutStrong();
    }

    public void SetInOutBouncyStrong()
    {
        curve.setEaseInOutStrongBouncy();
    }
}
