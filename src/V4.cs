using UnityEngine;

/// <summary>
///  A class that provides the commonly used vectors one and zero,
///  and caches them for faster access.
/// </summary>

public class V4
{
    /// <summary>
    /// Vector4 is a struct, so these fields hold their own copies of the values.
    /// </summary>
    public static readonly Vector4 one = Vector4.one;
    public static readonly Vector4 zero = Vector4.zero;
}
