/*
 * Draws one order as a banner. Setup binds the Order and OrderState, clears old pooled children,
 * then lays out the weekly TEU, the product icon, the available-to-expected day range over a
 * seven-day week, one bullet per active week and a track-and-trace cell per day. PlayFieldUI then
 * feeds it day starts, departures and arrivals. A pickup sets currentShipment and a delivery
 * clears it; while it is set, each new day marks that day's cell en route. currentShipmentWeek
 * makes pickups and deliveries from earlier weeks be ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OrderBanner : BaseBanner
{
    /// <summary>
    /// Set once the order has run past its last week with no shipment pending. From then on
    /// OnDayStarted leaves the cells alone.
    /// </summary>
    bool ended = false;

    /// <summary>
    /// Week of the newest accepted pickup; -1 lets the first pickup of any week through.
    /// </summary>
    [Header("State")]
    public int currentShipmentWeek = -1;

    Shipment currentShipment = null;
    /// <summary>
    /// Unlike currentShipment, kept after delivery so OnDayStarted can check whether it completed.
    /// </summary>
    Shipment lastShipment = null;
    public Order order { get; private set; }
    public OrderState orderState { get; private set; }

    /// <summary>
    /// productTypeIcons is indexed by the product type enum value, so the list must follow that
    /// enum's order.
    /// </summary>
    [Header("Settings")]
    public List<Sprite> productTypeIcons = new List<Sprite>();
	public float shipmentIndicatorStartY;
    public float shipmentIndicatorStepY;

    public float dayIndicatorStartY;
    public float dayIndicatorStepY;
    public float weekIndicatorStartY;
    public float weekIndicatorStepY;

    /// <summary>
    /// The tracer and tooltip lists are indexed by day 0 to 6 and need at least seven entries; a
    /// tracer and its tooltip share an index.
    /// </summary>
    [Header("References")]
    public List<BannerTrackTraceDay> bannerTrackTracers;
    public List<LocalizedTooltipArea> bannerTrackTracerTooltips;
    public RectTransform daysIndicatorNormal;
    public RectTransform daysIndicatorOverflowStart;
    public RectTransform daysIndicatorOverflowEnd;
    public RectTransform weekIndicator;
    public RectTransform pickupIndicator;
    public RectTransform deliveryIndicator;
    public Image productTypeIcon;
    public Text teuField;
    public GameObject dayBulletPrefab;
    public WeekBulletScript weekBulletPrefab;

    public void Setup(Order order, OrderState orderState, Transform ghost)
    {
        SetupBase(ghost);

        this.order = order;
        this.orderState = orderState;

        Clear();

        teuField.text = order.weeklyTEU.ToString();
        productTypeIcon.sprite = productTypeIcons[(int)order.productTypeEnum];
        SetupTrackTraceIndicators();
        SetupRangeIndicators();
    }

    public void OnDayStarted(Date date)
    {
        // While a shipment is between pickup and delivery, today's cell shows it en route.
        // connected is true only when its contract's provider offers TrackAndTrace.
        if (currentShipment != null)
        {
            var connected = currentShipment.Contract != null && currentShipment.Contract.Provider.communicationLevelEnum == CommunicationLevel.TrackAndTrace;
            bannerTrackTracers[(int)date.day].OnEvent(BannerTrackTraceEvent.EnRoute, connected);
            bannerTrackTracerTooltips[(int)date.day].localizedTooltip = bannerTrackTracers[(int)date.day].GetLocalizationTag(connected);
        }
        else if (!ended)
        {
            // The order ends once its deactivation week has passed and the last shipment, if there
            // is one, has completed; e.g. weekDeactivate 6 ends it from week 7 on. Otherwise
            // today's cell is reset to no event.
            if (order.weekDeactivate < GameClock.Get().Date.week && (lastShipment == null || lastShipment.IsCompleted))
            {
                ClearAll();
                ended = true;
            }
            else
            {
                bannerTrackTracers[(int) date.day].OnEvent(BannerTrackTraceEvent.None, false);
                bannerTrackTracerTooltips[(int) date.day].localizedTooltip = bannerTrackTracers[(int) date.day].GetLocalizationTag(false);
            }
        }
    }

    public void ClearAll()
    {
        foreach (var day in bannerTrackTracers)
        {
            day.Clear();
        }
    }

    public void OnShipmentPickup(int day, Shipment shipment)
    {
        // Pickups from a week before the current one are ignored, e.g. a week 4 shipment arriving
        // after week 5 was accepted.
        if (currentShipmentWeek > shipment.Week)
        {
            return;
        }

        lastShipment = shipment;
        currentShipment = shipment;
        currentShipmentWeek = shipment.Week;
        // A Port pickup clears every day cell before today's cell is marked.
        if (shipment.Location == Location.Port)
        {
            ClearAll();
        }

        // Port is the default and North or South override it. OnShipmentDelivery maps locations
        // the same way, with Desti as the default.
        var bannerEvent = BannerTrackTraceEvent.PickupPort;
        if (shipment.Location == Location.North)
        {
            bannerEvent = BannerTrackTraceEvent.PickupNorth;
        }
        else if (shipment.Location == Location.South)
        {
            bannerEvent = BannerTrackTraceEvent.PickupSouth;
        }
        var connected = currentShipment.Contract != null && currentShipment.Contract.Provider.communicationLevelEnum == CommunicationLevel.TrackAndTrace;
        bannerTrackTracers[day].OnEvent(bannerEvent, connected);
        bannerTrackTracerTooltips[day].localizedTooltip = bannerTrackTracers[day].GetLocalizationTag(connected);
    }

    public void OnShipmentDelivery(int day, Shipment shipment)
    {
        // Deliveries that come without a pending pickup, or from an earlier week, are dropped.
        if (currentShipment == null)
        {
            return;
        }
        if (currentShipmentWeek > shipment.Week)
        {
            return;
        }

        var bannerEvent = BannerTrackTraceEvent.DeliverDesti;
        if (shipment.Location == Location.North)
        {
            bannerEvent = BannerTrackTraceEvent.DeliverNorth;
        }
        else if (shipment.Location == Location.South)
        {
            bannerEvent = BannerTrackTraceEvent.DeliverSouth;
        }
        var connected = shipment.Contract != null && currentShipment.Contract.Provider.communicationLevelEnum == CommunicationLevel.TrackAndTrace;
        bannerTrackTracers[day].OnEvent(bannerEvent, connected);
        bannerTrackTracerTooltips[day].localizedTooltip = bannerTrackTracers[day].GetLocalizationTag(connected);

        // Clearing it stops OnDayStarted from marking later days en route.
        currentShipment = null;
    }

    public void ShowPickup(int day, int week)
    {
        // Week bullets are created starting from weekActivate, so the child index is the week
        // offset; e.g. weekActivate 3 and week 5 select child 2. week must lie within
        // weekActivate..weekDeactivate.
        var diff = week - order.weekActivate;
        var weekBullet = weekIndicator.GetChild(diff).GetComponent<WeekBulletScript>();
        weekBullet.ShowOnRoute();

        Transition.Unpop(pickupIndicator);
    }

    public void ShowDelivery(int day, int week, bool onTime)
    {
        var diff = week - order.weekActivate;
        var weekBullet = weekIndicator.GetChild(diff).GetComponent<WeekBulletScript>();

        weekBullet.ShowDelivered(onTime);
        Transition.Unpop(deliveryIndicator);
    }

    /// <summary>
    /// Passes each container's children to Pool.putChildren, then destroys any children still left,
    /// iterating from the last child down.
    /// </summary>
    void Clear()
    {
        Pool.putChildren(daysIndicatorNormal);
        Pool.putChildren(daysIndicatorOverflowStart);
        Pool.putChildren(daysIndicatorOverflowEnd);
        Pool.putChildren(weekIndicator);

        for (int i = daysIndicatorNormal.childCount - 1; i >= 0; i--)
        {
            Destroy(daysIndicatorNormal.GetChild(i).gameObject);
        }
        for (int i = daysIndicatorOverflowStart.childCount - 1; i >= 0; i--)
        {
            Destroy(daysIndicatorOverflowStart.GetChild(i).gameObject);
        }
        for (int i = daysIndicatorOverflowEnd.childCount - 1; i >= 0; i--)
        {
            Destroy(daysIndicatorOverflowEnd.GetChild(i).gameObject);
        }
        for (int i = weekIndicator.childCount - 1; i >= 0; i--)
        {
            Destroy(weekIndicator.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Marks each day 0..6 as inside or outside the delivery window. Without wrap, available 1 and
    /// expected 3 mark days 1 to 3. With wrap, available 5 and expected 1 mark days 5, 6, 0 and 1.
    /// </summary>
    void SetupTrackTraceIndicators()
    {
        for (var day = 0; day < 7; day++)
        {
            bannerTrackTracers[day].Clear();

            var dayAvailable = (int) order.dayAvailableEnum;
            var dayExpected = (int) order.dayExpectedEnum;

            if (dayAvailable <= dayExpected)
            {
                bannerTrackTracers[day].SetWithinRange(dayAvailable <= day && day <= dayExpected);
            }
            else
            {
                bannerTrackTracers[day].SetWithinRange(dayAvailable <= day || day <= dayExpected);
            }
        }
    }

    void SetupRangeIndicators()
    {
        // A window inside one week uses a single strip that starts at the available day. A wrapped
        // window splits into a strip from day 0 and one from the available day.
        if (order.dayAvailableEnum <= order.dayExpectedEnum)
        {
            daysIndicatorNormal.gameObject.SetActive(true);
            daysIndicatorOverflowStart.gameObject.SetActive(false);
            daysIndicatorOverflowEnd.gameObject.SetActive(false);

            daysIndicatorNormal.anchoredPosition = daysIndicatorNormal.anchoredPosition.sety(dayIndicatorStartY + dayIndicatorStepY * ((int) order.dayAvailableEnum));

            var count = (int) order.dayExpectedEnum - (int) order.dayAvailableEnum + 1;
            while (count-- > 0)
            {
                Pool.get(daysIndicatorNormal, dayBulletPrefab);
            }
        }
        else
        {
            daysIndicatorNormal.gameObject.SetActive(false);
            daysIndicatorOverflowStart.gameObject.SetActive(true);
            daysIndicatorOverflowEnd.gameObject.SetActive(true);

            daysIndicatorOverflowStart.anchoredPosition = daysIndicatorOverflowStart.anchoredPosition.sety(dayIndicatorStartY);
            daysIndicatorOverflowEnd.anchoredPosition = daysIndicatorOverflowEnd.anchoredPosition.sety(dayIndicatorStartY + dayIndicatorStepY * ((int) order.dayAvailableEnum));

            // Wrapped case, e.g. available 5 and expected 1: two bullets for days 0-1 in the start
            // strip and two for days 5-6 in the end strip.
            var count = (int) order.dayExpectedEnum + 1;
            while (count-- > 0)
            {
                Pool.get(daysIndicatorOverflowStart, dayBulletPrefab);
            }
            count = 7 - (int) order.dayAvailableEnum;
            while (count-- > 0)
            {
                Pool.get(daysIndicatorOverflowEnd, dayBulletPrefab);
            }
        }

        // The week strip starts at weekActivate, counted from week 1, and gets one inactive bullet
        // per week with both ends included; e.g. weeks 3 to 5 give 3 bullets.
        weekIndicator.anchoredPosition = weekIndicator.anchoredPosition.sety(weekIndicatorStartY + weekIndicatorStepY * (order.weekActivate - 1));

        var weekCount = order.weekDeactivate - order.weekActivate + 1;
        while (weekCount-- > 0)
        {
            var weekBullet = Pool.get<WeekBulletScript>(weekIndicator, weekBulletPrefab);
            weekBullet.ShowInactive();
        }

        // Pickup and delivery markers start in their UnpopEnd state; ShowPickup and ShowDelivery
        // call Unpop on them again.
        Transition.UnpopEnd(pickupIndicator);
        Transition.UnpopEnd(deliveryIndicator);
    }

    public void ViewOrder()
    {
        SigningUI.Get().OpenOrder(order);
    }
}
