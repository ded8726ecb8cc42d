using UnityEngine;

/// <summary>
/// The result of trying to accept a contract.
/// </summary>
public enum AcceptContractResult
{
    /// <summary>
    /// No error, the contract has been accepted.
    /// </summary>
    Accepted,

    /// <summary>
    /// The Contract violates other contracts as it requests a different Route
    /// Forwarding for one or more BillOfLadings than the previously accepted
    /// contract(s).
    /// </summary>
    RouteOverlap,

    /// <summary>
    /// No valid path exists between the contract's start date and the deadline
    /// of one of its BillOfLadings.
    /// </summary>
    RouteDisconnect,
}
