using UnityEngine;

/// <summary>
/// A <see cref="BillOfLading.Status"/> event.
/// </summary>
public enum BannerTrackTraceEvent
{
    /// <summary>
    /// The entries are in route order, from port pickup through the distribution centers to the
    /// destination.
    /// </summary>
    None,
    EnRoute,
    PickupPort,
    DeliverNorth,
    PickupNorth,
    DeliverSouth,
    PickupSouth,
    DeliverDesti,
}
