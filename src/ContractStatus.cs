using UnityEngine;

/// <summary>
/// The state of a Contract.
/// </summary>
public enum ContractStatus
{
    /// <summary>
    /// Indicates that the contract has not been yet accepted by the client.
    /// </summary>
    Creating,

    /// <summary>
    /// Indicates the contract has been cancelled by the client.
    /// </summary>
    Aborted,

    /// <summary>
    /// Indicates the contract has been accepted by the client and that the
    /// agent is working on it.
    /// </summary>
    Active,

    /// <summary>
    /// Indicates that the contract has been temporarily put on pause.
    /// </summary>
    Paused,

    /// <summary>
    /// Indicates that the contract has been ended, either by completion or by
    /// having failed its deadline.
    /// </summary>
    Stopped,
}
