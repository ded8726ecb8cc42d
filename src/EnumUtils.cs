using System;
using System.Collections.Generic;

public static class EnumUtils
{
    /// <summary>
    /// Every value of the enum, sorted by value; ProductType gives HighPriority, MediumPriority,
    /// LowPriority, None.
    /// </summary>
    public static T[] GetValues<T>() where T : struct, Enum
    {
        return (T[])Enum.GetValues(typeof(T));
    }

    /// <summary>
    /// GetValues as a new list, so the caller may change it.
    /// </summary>
    public static List<T> List<T>() where T : struct, Enum
    {
        return new List<T>(GetValues<T>());
    }
}
