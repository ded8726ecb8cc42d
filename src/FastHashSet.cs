using System.Collections.Generic;

/// <summary>
/// A set of distinct items with constant-time Add and Contains; Add returns false for an item
/// already held.
/// </summary>
public class FastHashSet<T> : HashSet<T>
{
}
