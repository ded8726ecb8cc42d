using UnityEngine;

/// <summary>
///  A class that provides the commonly used vectors,
///  and caches them for faster access.
/// </summary>

public class V2
{
    /// <summary>
    /// Readonly copies of the Vector2 constants. Reading one copies the struct.
    /// </summary>
    public static readonly Vector2 one = Vector2.one;
    public static readonly Vector2 up = Vector2.up;
    public static readonly Vector2 down = Vector2.down;
    public static readonly Vector2 left = Vector2.left;
    public static readonly Vector2 right = Vector2.right;
    public static readonly Vector2 zero = Vector2.zero;

}
