/*
 * Tracks one day's shipment progress for a banner as a status value and shows it as an icon and
 * tooltip. BannerTrackTraceDay holds the current BannerTrackTraceStatus and folds each incoming
 * event into it through GetStatusAfterEvent. GetStatusAfterTT then reduces that status for display
 * when track and trace is off. The extension class is a pure state machine: it touches no Unity
 * objects, so it can be reasoned about or tested on its own. Clear resets a day, OnEvent advances
 * it, and SetWithinRange only recolours it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerTrackTraceDay : MonoBehaviour
{
    [Header("State")]
    public BannerTrackTraceStatus status;
    /// <summary>
    /// The within-range and outside-range colours supply only red, green and blue. SetWithinRange
    /// keeps the image's own alpha, so these colours' alpha values are not used there.
    /// </summary>
    public Color colorWithinRange;
    public Color colorOutsideRange;
    
    [Header("References")]
    public Image image;
    public LocalizedTooltipArea tooltipArea;
    
    [Header("Settings")]
    public float inactiveAlpha = 0.3f;

    public void SetWithinRange(bool withinRange)
    {
        // Reads the alpha first so recolouring does not undo the dimming set by Clear or the full
        // alpha set by OnEvent.
        float alpha = image.color.a;
        image.color = withinRange ? colorWithinRange.seta(alpha) : colorOutsideRange.seta(alpha);
    }
    
    public void Clear()
    {
        status = BannerTrackTraceStatus.None;
        image.sprite = IconManager.GetBannerTrackAndTraceIcon(status);
        // Only alpha changes here, so the within-range or outside-range colour from the last
        // SetWithinRange call stays in place.
        image.color = image.color.seta(inactiveAlpha);
    }
    
    public void OnEvent(BannerTrackTraceEvent shipmentEvent, bool trackTraceEnabled)
    {
        BannerTrackTraceStatus previous = status;
        // Once status is Fail, every later event also yields Fail, because GetStatusAfterEvent has
        // no branch for Fail. Only Clear leaves that state.
        status = status.GetStatusAfterEvent(shipmentEvent);
        // The log names the status before the event, since the new one is just Fail and tells
        // nothing about which transition was refused.
        if (status == BannerTrackTraceStatus.Fail) Debug.LogError("Could not add event (" + shipmentEvent + ") to status " + previous);
        
        // Any event, even one that fails or leaves the status unchanged, makes the day fully
        // opaque.
        image.color = image.color.seta(1.0f);
        // The icon comes from the reduced status rather than the stored one. For example,
        // PickupPort_DeliverNorth with track and trace off shows the PickupPort icon.
        image.sprite = IconManager.GetBannerTrackAndTraceIcon(status.GetStatusAfterTT(trackTraceEnabled));
    }
    
    /// <summary>
    /// Relies on the tooltip tags following TOOLTIP_BANNERTT_Fail in the same order as the status enum,
    /// so adding or reordering statuses shifts the tooltips.
    /// </summary>
    public LocalizationTag GetLocalizationTag(bool trackTraceEnabled)
    {
        // Uses the same reduced status as the icon in OnEvent, so the tooltip text always matches
        // what the icon shows.
        return LocalizationTag.TOOLTIP_BANNERTT_Fail + (int)status.GetStatusAfterTT(trackTraceEnabled);
    }
}

/// <summary>
/// Transition and display rules for BannerTrackTraceStatus. Neither method keeps state; each maps
/// its inputs to a new status, with Fail as the result for anything not allowed.
/// </summary>
public static class BannerTrackTraceStatusExtensions
{
    /// <summary>
    /// Maps a detailed status to the one that should be displayed. With track and trace on, the
    /// detail is kept. With it off, only None, Fail, EnRoute_noTT, PickupPort and DeliverDesti can
    /// come out.
    /// </summary>
    public static BannerTrackTraceStatus GetStatusAfterTT(this BannerTrackTraceStatus status, bool trackTraceEnabled)
    {
        // With track and trace on, EnRoute_noTT is the only status that changes: it becomes
        // EnRoute_TT. Every other status, Fail included, is returned as it is.
        if (trackTraceEnabled)
            return status == BannerTrackTraceStatus.EnRoute_noTT ? BannerTrackTraceStatus.EnRoute_TT : status;

        // With track and trace off, each status collapses to the coarsest step it has reached.
        // Reaching the destination wins over a port pickup, and a port pickup wins over north or
        // south stops.
        switch (status)
        {
            // None and Fail are passed through so an empty or failed day stays recognisable
            // without track and trace.
            case BannerTrackTraceStatus.Fail:
            case BannerTrackTraceStatus.None:
                return status;
            // Statuses with neither a port pickup nor a destination delivery, including the north
            // and south stop chains, all read as plain en route.
            case BannerTrackTraceStatus.EnRoute_noTT:
            case BannerTrackTraceStatus.EnRoute_TT:
            case BannerTrackTraceStatus.DeliverNorth:
            case BannerTrackTraceStatus.DeliverNorth_PickupNorth:
            case BannerTrackTraceStatus.PickupNorth:
            case BannerTrackTraceStatus.DeliverSouth:
            case BannerTrackTraceStatus.DeliverSouth_PickupSouth:
            case BannerTrackTraceStatus.PickupSouth:
                return BannerTrackTraceStatus.EnRoute_noTT;
            // Any status that began with a port pickup but has not reached the destination shows
            // as PickupPort. For example, PickupPort_DeliverSouth_PickupSouth maps to PickupPort.
            case BannerTrackTraceStatus.PickupPort:
            case BannerTrackTraceStatus.PickupPort_DeliverNorth:
            case BannerTrackTraceStatus.PickupPort_DeliverNorth_PickupNorth:
            case BannerTrackTraceStatus.PickupPort_DeliverSouth:
            case BannerTrackTraceStatus.PickupPort_DeliverSouth_PickupSouth:
                return BannerTrackTraceStatus.PickupPort;
            // Every status that ends in a destination delivery shows as DeliverDesti, whatever
            // stops came before it.
            case BannerTrackTraceStatus.PickupPort_DeliverDesti:
            case BannerTrackTraceStatus.DeliverDesti:
            case BannerTrackTraceStatus.PickupPort_DeliverNorth_PickupNorth_DeliverDesti:
            case BannerTrackTraceStatus.DeliverNorth_PickupNorth_DeliverDesti:
            case BannerTrackTraceStatus.PickupNorth_DeliverDesti:
            case BannerTrackTraceStatus.PickupPort_DeliverSouth_PickupSouth_DeliverDesti:
            case BannerTrackTraceStatus.DeliverSouth_PickupSouth_DeliverDesti:
            case BannerTrackTraceStatus.PickupSouth_DeliverDesti:
                return BannerTrackTraceStatus.DeliverDesti;
            // A status value with no case above, for example one added to the enum later, is shown
            // as Fail.
            default:
                return BannerTrackTraceStatus.Fail;
        }
    }
    
    /// <summary>
    /// Returns the status after applying one event. The allowed paths are an optional port pickup,
    /// then optionally a north stop or a south stop (deliver, then pick up), then the destination
    /// delivery. An event None, or repeating the step just taken, leaves the status unchanged, and
    /// any other event returns Fail. Example trace: None plus PickupPort gives PickupPort, plus
    /// DeliverNorth gives PickupPort_DeliverNorth, plus PickupNorth gives
    /// PickupPort_DeliverNorth_PickupNorth, plus DeliverDesti gives
    /// PickupPort_DeliverNorth_PickupNorth_DeliverDesti, and a further PickupPort then gives Fail.
    /// </summary>
    public static BannerTrackTraceStatus GetStatusAfterEvent(this BannerTrackTraceStatus status, BannerTrackTraceEvent ttEvent)
    {
        // Fail has no case of its own, so it drops to the final return and stays Fail.
        switch (status)
        {
            // The three starting statuses accept any single event as the first real step. This is
            // also how a route can begin at a north or south stop, or go straight to the
            // destination.
            case BannerTrackTraceStatus.None:
            case BannerTrackTraceStatus.EnRoute_noTT:
            case BannerTrackTraceStatus.EnRoute_TT:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None: return status;
                    // EnRoute always leads to EnRoute_TT, even from EnRoute_noTT. The plain
                    // variant only appears through GetStatusAfterTT.
                    case BannerTrackTraceEvent.EnRoute: return BannerTrackTraceStatus.EnRoute_TT;
                    case BannerTrackTraceEvent.PickupPort: return BannerTrackTraceStatus.PickupPort;
                    case BannerTrackTraceEvent.DeliverNorth: return BannerTrackTraceStatus.DeliverNorth;
                    case BannerTrackTraceEvent.PickupNorth: return BannerTrackTraceStatus.PickupNorth;
                    case BannerTrackTraceEvent.DeliverSouth: return BannerTrackTraceStatus.DeliverSouth;
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.PickupSouth;
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.DeliverDesti;
                }
                // An event value not listed in the inner switch leaves through this break and ends
                // at the final Fail. The same holds for every break below.
                break;
            // After a port pickup, a north or south pickup is refused because the matching
            // delivery must come first.
            case BannerTrackTraceStatus.PickupPort:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupPort: return status;
                    // A north or south pickup here would skip the delivery at that stop, so it
                    // fails.
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                    case BannerTrackTraceEvent.DeliverNorth: return BannerTrackTraceStatus.PickupPort_DeliverNorth;
                    case BannerTrackTraceEvent.DeliverSouth: return BannerTrackTraceStatus.PickupPort_DeliverSouth;
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.PickupPort_DeliverDesti;   
                }
                break;
            // Destination statuses are final: only None and a repeated DeliverDesti keep them, and
            // every other listed event fails.
            case BannerTrackTraceStatus.PickupPort_DeliverDesti:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None: 
                    case BannerTrackTraceEvent.DeliverDesti: return status;
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            case BannerTrackTraceStatus.DeliverDesti:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.DeliverDesti: return status;
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // After a north delivery, the only step forward is the north pickup. Switching to the
            // south route or to the destination is refused.
            case BannerTrackTraceStatus.PickupPort_DeliverNorth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.DeliverNorth: return status;
                    case BannerTrackTraceEvent.PickupNorth: return BannerTrackTraceStatus.PickupPort_DeliverNorth_PickupNorth;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth:
                    // The destination cannot be reached between a north delivery and its pickup.
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.Fail;
                }
                break;
            // The north stop is complete here, so the only way forward is the destination
            // delivery.
            case BannerTrackTraceStatus.PickupPort_DeliverNorth_PickupNorth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupNorth: return status;
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.PickupPort_DeliverNorth_PickupNorth_DeliverDesti;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // Final state of the port and north route. Like the other destination statuses, it
            // accepts only None and DeliverDesti.
            case BannerTrackTraceStatus.PickupPort_DeliverNorth_PickupNorth_DeliverDesti:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None: 
                    case BannerTrackTraceEvent.DeliverDesti: return status;
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // Same north stop rules as after a port pickup, but without the port. PickupPort is
            // refused here because a port pickup must come before any stop.
            case BannerTrackTraceStatus.DeliverNorth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.DeliverNorth: return status;
                    case BannerTrackTraceEvent.PickupNorth: return BannerTrackTraceStatus.DeliverNorth_PickupNorth;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth:
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.Fail;
                }
                break;
            case BannerTrackTraceStatus.DeliverNorth_PickupNorth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupNorth: return status;
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.DeliverNorth_PickupNorth_DeliverDesti;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            case BannerTrackTraceStatus.DeliverNorth_PickupNorth_DeliverDesti:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None: 
                    case BannerTrackTraceEvent.DeliverDesti: return status;
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // A north pickup with no earlier north delivery is accepted as a start and can only be
            // followed by the destination delivery.
            case BannerTrackTraceStatus.PickupNorth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupNorth: return status;
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.PickupNorth_DeliverDesti;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // Unlike the other destination statuses, EnRoute here leaves the status unchanged
            // instead of failing.
            case BannerTrackTraceStatus.PickupNorth_DeliverDesti:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.DeliverDesti: return status;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // The south route mirrors the north one: the delivery comes first, then the pickup,
            // then the destination, and any north event fails.
            case BannerTrackTraceStatus.PickupPort_DeliverSouth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.DeliverSouth: return status;
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.PickupPort_DeliverSouth_PickupSouth;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.Fail;
                }
                break;
            case BannerTrackTraceStatus.PickupPort_DeliverSouth_PickupSouth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupSouth: return status;
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.PickupPort_DeliverSouth_PickupSouth_DeliverDesti;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            case BannerTrackTraceStatus.PickupPort_DeliverSouth_PickupSouth_DeliverDesti:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None: 
                    case BannerTrackTraceEvent.DeliverDesti: return status;
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // South delivery without a port pickup. The only way forward is the south pickup.
            case BannerTrackTraceStatus.DeliverSouth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.DeliverSouth: return status;
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.DeliverSouth_PickupSouth;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.Fail;
                }
                break;
            case BannerTrackTraceStatus.DeliverSouth_PickupSouth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupSouth: return status;
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.DeliverSouth_PickupSouth_DeliverDesti;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            case BannerTrackTraceStatus.DeliverSouth_PickupSouth_DeliverDesti:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.DeliverDesti: return status;
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // A south pickup with no earlier south delivery, reachable only from the starting
            // statuses. It can only be followed by the destination delivery.
            case BannerTrackTraceStatus.PickupSouth:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupSouth: return status;
                    case BannerTrackTraceEvent.DeliverDesti: return BannerTrackTraceStatus.PickupSouth_DeliverDesti;
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
            // On this status, EnRoute fails just as it does on the other destination statuses,
            // except PickupNorth_DeliverDesti.
            case BannerTrackTraceStatus.PickupSouth_DeliverDesti:
                switch (ttEvent)
                {
                    case BannerTrackTraceEvent.None:
                    case BannerTrackTraceEvent.DeliverDesti: return status;
                    case BannerTrackTraceEvent.EnRoute:
                    case BannerTrackTraceEvent.PickupPort:
                    case BannerTrackTraceEvent.DeliverNorth:
                    case BannerTrackTraceEvent.PickupNorth:
                    case BannerTrackTraceEvent.DeliverSouth:
                    case BannerTrackTraceEvent.PickupSouth: return BannerTrackTraceStatus.Fail;
                }
                break;
        }

        // Reached by Fail, by any status value not listed above, and by every event that breaks
        // out of an inner switch.
        return BannerTrackTraceStatus.Fail;
    }
}
