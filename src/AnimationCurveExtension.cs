/*
 * Extension methods that overwrite an AnimationCurve with a fixed easing shape running from (0,0)
 * to (1,1). Each method first strips every existing key, then adds two to four keys with
 * hard-coded time, value and in/out tangents. The ease-out presets mirror the ease-in ones: a key
 * at (t, y) with slope k becomes (1−t, 1−y) with the same slope, and the start and end slopes
 * swap, e.g. (0.60, 0.12) becomes (0.40, 0.88). Bouncy presets leave the 0..1 range, either
 * through an intermediate key or, in the two-key ones, through a steep end slope.
 */
using UnityEngine;

public static class AnimationCurveExtension
{
	#region SetCurve

	public static void setEaseIn(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		// Keyframe(time, value) has zero tangents, so the curve starts flat. With an end slope of
		// 2.5, the segment evaluates to 0.5t³+0.5t², e.g. 0.1875 at t=0.5.
		Keyframe p0 = new Keyframe(0.00f, 0.00f);
        Keyframe p1 = new Keyframe(1.00f, 1.00f, 2.50f, 2.50f);
		
		v.AddKey(p0);
		v.AddKey(p1);
    }

	public static void setEaseInModerate(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		// The middle key at (0.60, 0.12) keeps the curve low for most of the duration, and the end
		// slope of 4 makes it climb steeply at the finish.
		Keyframe p0 = new Keyframe(0.00f, 0.00f, 0.00f, 0.00f);
        Keyframe p1 = new Keyframe(0.60f, 0.12f, 0.62f, 0.62f);
        Keyframe p2 = new Keyframe(1.00f, 1.00f, 4.00f, 4.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
    }

	public static void setEaseInStrong(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f, 0.00f, 0.00f);
        Keyframe p1 = new Keyframe(0.70f, 0.04f, 0.17f, 0.17f);
        Keyframe p2 = new Keyframe(1.00f, 1.00f, 9.00f, 9.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
    }

	public static void setEaseInBouncy(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		// A flat start with an end slope of 4 gives 2t³−t² on the segment, which goes negative
		// early, e.g. −0.03125 at t=0.25, before rising to 1.
		Keyframe p0 = new Keyframe(0.00f, 0.00f);
        Keyframe p1 = new Keyframe(1.00f, 1.00f, 4.00f, 4.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
    }

	public static void setEaseInStrongBouncy(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);

		Keyframe p0 = new Keyframe(0.00f, 0.00f, 0.00f, 0.00f);
        // The negative value and slope at t=0.58 make the curve sink just below zero before the
        // final slope of 6.5 pulls it to 1.
        Keyframe p1 = new Keyframe(0.58f, -0.025f, -0.10f, -0.10f);
        Keyframe p2 = new Keyframe(1.00f, 1.00f, 6.50f, 6.50f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
    }

	public static void setEaseOut(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f, 2.50f, 2.50f);
        Keyframe p1 = new Keyframe(1.00f, 1.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
    }

	public static void setEaseOutModerate(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f, 4.00f, 4.00f);
        Keyframe p1 = new Keyframe(0.40f, 0.88f, 0.62f, 0.62f);
        Keyframe p2 = new Keyframe(1.00f, 1.00f, 0.00f, 0.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
    }

	public static void setEaseOutStrong(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f, 9.00f, 9.00f);
        Keyframe p1 = new Keyframe(0.30f, 0.96f, 0.17f, 0.17f);
        Keyframe p2 = new Keyframe(1.00f, 1.00f, 0.00f, 0.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
    }

	public static void setEaseOutBouncy(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		// Mirror of the two-key bouncy ease-in: a start slope of 4 and a flat end push the value
		// above 1, e.g. 1.03125 at t=0.75.
		Keyframe p0 = new Keyframe(0.00f, 0.00f, 4.00f, 4.00f);
        Keyframe p1 = new Keyframe(1.00f, 1.00f, 0.00f, 0.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
    }

	public static void setEaseOutStrongBouncy(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f, 6.50f, 6.50f);
        // A value of 1.025 with a negative slope overshoots 1 and then settles back down to it.
        Keyframe p1 = new Keyframe(0.42f, 1.025f, -0.10f, -0.10f);
        Keyframe p2 = new Keyframe(1.00f, 1.00f, 0.00f, 0.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
    }

	public static void setEaseInOut(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		// Both keys keep zero tangents, which gives the smoothstep 3t²−2t³, e.g. 0.5 at the
		// midpoint.
		Keyframe p0 = new Keyframe(0.00f, 0.00f);
        Keyframe p1 = new Keyframe(1.00f, 1.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
    }

	public static void setEaseInOutStrong(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f);
        // The inner keys are point-symmetric about (0.5, 0.5) (0.35↔0.65, 0.02↔0.98), so
        // acceleration and deceleration match. The moderate preset below uses 0.25 and 0.75
        // instead.
        Keyframe p1 = new Keyframe(0.35f, 0.02f, 0.15f, 0.15f);
        Keyframe p2 = new Keyframe(0.65f, 0.98f, 0.15f, 0.15f);
        Keyframe p3 = new Keyframe(1.00f, 1.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
		v.AddKey(p3);
    }
	
	public static void setEaseInOutModerate(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f);
        Keyframe p1 = new Keyframe(0.25f, 0.015f, 0.15f, 0.15f);
        Keyframe p2 = new Keyframe(0.75f, 0.985f, 0.15f, 0.15f);
        Keyframe p3 = new Keyframe(1.00f, 1.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
		v.AddKey(p3);
    }
	
	public static void setEaseInOutBouncy(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f);
        // Inner keys at −0.05 and 1.05 with flat tangents make the curve undershoot at the start
        // and overshoot near the end.
        Keyframe p1 = new Keyframe(0.20f, -0.05f, 0.00f, 0.00f);
        Keyframe p2 = new Keyframe(0.80f, 1.05f, 0.00f, 0.00f);
        Keyframe p3 = new Keyframe(1.00f, 1.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
		v.AddKey(p3);
    }
    
	public static void setEaseInOutStrongBouncy(this AnimationCurve v)
	{
		while(v.keys.Length > 0) v.RemoveKey(0);
		
		Keyframe p0 = new Keyframe(0.00f, 0.00f);
        Keyframe p1 = new Keyframe(0.35f, -0.02f, -0.14f, -0.14f);
        Keyframe p2 = new Keyframe(0.65f, 1.02f, -0.14f, -0.14f);
        Keyframe p3 = new Keyframe(1.00f, 1.00f);
		
		v.AddKey(p0);
		v.AddKey(p1);
		v.AddKey(p2);
		v.AddKey(p3);
    }

	#endregion
}
