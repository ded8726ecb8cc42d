using UnityEngine;

/// <summary>
/// The combination of current <see cref="BillOfLading.Status"/> and possible
/// future events.
/// </summary>
public enum BannerTrackTraceStatus
{
    /// <summary>
    /// Indicates that the current status of the BillOfLading is Fail.
    /// </summary>
    Fail,

    /// <summary>
    /// Indicates that the BillOfLading has not yet been picked up from the
    /// originating pick up port.
    /// </summary>
    None,
    
    /// <summary>
    /// Indicates that the BillOfLading has been picked up but will not be
    /// Tracked and Traced on its journey to its destination.
    /// </summary>
    EnRoute_noTT,

    /// <summary>
    /// Indicates that the BillOfLading has been picked up and will be
    /// Tracked and Traced on its journey to its destination.
    /// </summary>
    EnRoute_TT,

    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the port and
    /// does not need to be Tracked and Traced.
    /// </summary>
    PickupPort,
    
    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the port and
    /// is anticipated on being delivered at its final destination next.
    /// </summary>
    PickupPort_DeliverDesti,

    /// <summary>
    /// Indicates that the BillOfLading has been delivered at its final
    /// destination.
    /// </summary>
    DeliverDesti,
    
    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the port and
    /// is anticipated on being delivered at the North Distribution Center next.
    /// </summary>
    PickupPort_DeliverNorth,

    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the port, has
    /// been delivered at the North Distribution Center, and is anticipated on
    /// being picked up from the North Distribution Center next.
    /// </summary>
    PickupPort_DeliverNorth_PickupNorth,
    
    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the port, has
    /// been delivered at the North Distribution Center, has been picked up
    /// from the North Distribution Center, and is anticipated on being
    /// delivered at its final destination next.
    /// </summary>
    PickupPort_DeliverNorth_PickupNorth_DeliverDesti,

    /// <summary>
    /// Indicates that the BillOfLading has been delivered at the North
    /// Distribution Center and is anticipated on being picked up next.
    /// </summary>
    DeliverNorth,

    /// <summary>
    /// Indicates that the BillOfLading has been delivered at the North
    /// Distribution Center, has been picked up from the North Distribution
    /// Center, and is anticipated on being delivered at its final destination
    /// next.
    /// </summary>
    DeliverNorth_PickupNorth,
    
    /// <summary>
    /// Indicates that the BillOfLading has been delivered at the North
    /// Distribution Center, has been picked up from the North Distribution
    /// Center, and has been delivered at its final destination.
    /// </summary>
    DeliverNorth_PickupNorth_DeliverDesti,

    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the North
    /// Distribution Center and is anticipated on being delivered at its final
    /// destination next.
    /// </summary>
    PickupNorth,

    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the North
    /// Distribution Center, and has been delivered at its final destination.
    /// </summary>
    PickupNorth_DeliverDesti,
    
    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the port and
    /// is anticipated on being delivered at the South Distribution Center next.
    /// </summary>
    PickupPort_DeliverSouth,

    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the port, has
    /// been delivered at the South Distribution Enter, and is anticipated on
    /// being picked up from the South Distribution Center next.
    /// </summary>
    PickupPort_DeliverSouth_PickupSouth,

    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the port, has
    /// been delivered at the South Distribution Center, has been picked up
    /// from the South Distribution Center, and is anticipated on being
    /// delivered at its final destination next.
    /// </summary>
    PickupPort_DeliverSouth_PickupSouth_DeliverDesti,
    
    /// <summary>
    /// Indicates that the BillOfLading has been delivered at the South
    /// Distribution Center and is anticipated on being picked up next.
    /// </summary>
    DeliverSouth,

    /// <summary>
    /// Indicates that the BillOfLading has been delivered at the South
    /// Distribution Center, has been picked up from the South Distribution
    /// Center, and is anticipated on being delivered at its final destination
    /// next.
    /// </summary>
    DeliverSouth_PickupSouth,

    /// <summary>
    /// Indicates that the BillOfLading has been delivered at the South
    /// Distribution Center, has been picked up from the South Distribution
    /// Center, and has been delivered at its final destination.
    /// </summary>
    DeliverSouth_PickupSouth_DeliverDesti,
    
    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the South
    /// Distribution Center and is anticipated on being delivered at its final
    /// destination next.
    /// </summary>
    PickupSouth,

    /// <summary>
    /// Indicates that the BillOfLading has been picked up from the South
    /// Distribution Center, and has been delivered at its final destination.
    /// </summary>
    PickupSouth_DeliverDesti,
}
