/// <summary>
/// Total is a count of the options, not an option itself, and must remain the last entry.
/// </summary>
public enum ContractOption
{


    /// <summary>
    /// Defines whether the contract includes the last mile transport or not.
    /// </summary>
    IncludingLastMile,

    /// <summary>
    /// Defines whether the contract includes an insurance against late
    /// arrivals, i.e., whether the shipper pays a penalty if the products are
    /// delivered later than stipulated in the Bill of Lading or not.
    /// </summary>
    InsuranceAgainstLateArrival,

    /// <summary>
    /// Defines whether the contract includes enforcement of external
    /// circumstances, such as obstructed roads, when it is already accepted.
    /// </summary>
    TruckingInCaseOfHindrance,

    /// <summary>
    /// Gives back how many different options there are.
    /// </summary>
    Total,
}
