using UnityEngine;

/// <summary>
///  A class that provides an easy way to create commonly used vectors,
///  and caches them for faster access.
/// </summary>

public class V3
{
    /// <summary>
    /// Readonly static fields: read like Vector3 constants, but they cannot be reassigned.
    /// </summary>
    public static readonly Vector3 one = Vector3.one;
    public static readonly Vector3 up = Vector3.up;
    public static readonly Vector3 down = Vector3.down;
    public static readonly Vector3 left = Vector3.left;
    public static readonly Vector3 right = Vector3.right;
    public static readonly Vector3 forward = Vector3.forward;
    public static readonly Vector3 back = Vector3.back;
    public static readonly Vector3 zero = Vector3.zero;

}
