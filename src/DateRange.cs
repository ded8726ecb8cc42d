using System;

/// <summary>
/// Represents a range of simulation dates.
/// </summary>
[Serializable]
public struct DateRange
{
    /// <summary>
    /// The latest date on which products can be released.
    /// </summary>
    public Date start;

    /// <summary>
    /// The release date for the products.
    /// </summary>
    public Date end;
}
