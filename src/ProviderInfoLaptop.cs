/*
 * Fills a provider profile page from one Provider. OnInitialize localizes static labels and
 * weekday names once; ShowProvider replays the load transition and rewrites every value for the
 * given provider, storing it for GetRouteText. Icons and texts come from IconManager and
 * Localization, and day and star children are dimmed or lit by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProviderInfoLaptop : SingletonBehaviour<ProviderInfoLaptop>
{
    #region references

    [Header("References")]
    public Text websiteTitle;
    [Space(10)]
    public Text providerName;
    public Image providerLogoSmall;
    public Image providerLogoLarge;
    [Space(10)] 
    public Text mottoTitle;
    public Text mottoText;
    [Space(10)] 
    public Text costTitle;
    public Text costText;
    [Space(10)] 
    public Text co2Title;
    public Text co2Text;
    [Space(10)] 
    public Text availabilityTitle;
    public Transform availabilityDays;
    [Space(10)] 
    public Text deliveryDaysTitle;
    public Transform deliveryDays;
    public Text deliverySameValue;
    public Text deliveryValueSuffix;
    [Space(10)] 
    public Text routeTitle;
    public Image routeIcon;
    public Text routeText;
    [Space(10)] 
    public Text lastMileTitle;
    public Image lastMileOptionIcon;
    public Text lastMileOptionValue;
    [Space(10)] 
    public Text trackTraceTitle;
    public Image trackTraceOptionIcon;
    public Text trackTraceOptionValue;
    [Space(10)] 
    public Text moneyBackTitle;
    public Image moneyBackOptionIcon;
    public Text moneyBackOptionValue;
    [Space(10)] 
    public Text truckingHindranceTitle;
    public Image truckingHindranceOptionIcon;
    public Text truckingHindranceOptionValue;
    [Space(10)] 
    public Text modalityTitle;
    public Image modalityIcon;
    public Text modalityText;
    [Space(10)] 
    public Text reviewTitle;
    public Transform reviewStars;
    public Text reviewText;

    #endregion

    private Provider provider;

    protected override void OnDestroying()
    {
        
    }

    /// <summary>
    /// Availability children are taken in order as weekdays, child 0 getting the DAY_SHORT_0 text,
    /// so their order must follow Weekday values.
    /// </summary>
    protected override void OnInitialize()
    {
        websiteTitle.LocalizeUppercase(LocalizationTag.LABEL_WEBSITE_NAME);
        mottoTitle.LocalizeUppercase(LocalizationTag.LABEL_MOTTO);
        co2Title.LocalizeUppercase(LocalizationTag.LABEL_EXP_EMISSIONS);
        costTitle.LocalizeUppercase(LocalizationTag.LABEL_COST);
        availabilityTitle.LocalizeUppercase(LocalizationTag.LABEL_LSP_DEPARTURE_DAYS);
        deliveryDaysTitle.LocalizeUppercase(LocalizationTag.LABEL_DELIVERY);
        routeTitle.LocalizeUppercase(LocalizationTag.LABEL_ROUTE);
        lastMileTitle.Localize(LocalizationTag.LABEL_LAST_MILE);
        trackTraceTitle.Localize(LocalizationTag.LABEL_TRACK_TRACE);
        truckingHindranceTitle.Localize(LocalizationTag.LABEL_TRUCKING_HINDRANCE);
        moneyBackTitle.Localize(LocalizationTag.LABEL_MONEY_BACK);
        modalityTitle.LocalizeUppercase(LocalizationTag.LABEL_MODALITY);
        reviewTitle.LocalizeUppercase(LocalizationTag.LABEL_REVIEW);
        
        deliverySameValue.Localize(LocalizationTag.LABEL_DELIVERY_SAME_VALUE);
        deliveryValueSuffix.Localize(LocalizationTag.LABEL_DELIVERY_SUFFIX);

        for (int i = 0; i < availabilityDays.childCount; i++)
        {
            Text weekdayName = availabilityDays.GetChild(i).GetComponent<Text>();
            weekdayName.text = Localization.GetTextOffsetted(LocalizationTag.DAY_SHORT_0, i);
        }
    }

    /// <summary>
    /// Pops on every enable as well as on each ShowProvider call, so switching providers while
    /// shown replays the transition.
    /// </summary>
    protected override void OnEnabling()
    {
        Transition.Pop(this, "load provider");
    }

    public void ShowProvider(Provider provider)
    {
        this.provider = provider;
        
        Transition.Pop(this, "load provider");
        
        providerName.text = provider.name.ToUpper();
        providerLogoSmall.sprite = IconManager.GetProviderLogo(provider.iconIDEnum);
        providerLogoLarge.sprite = IconManager.GetProviderLogo(provider.iconIDEnum);
        mottoText.text = provider.motto;

        // The flag tells whether the returned minimum is exact; for example a false flag prefixes
        // the pretext to the cost.
        bool isExactCost;
        int costPerTEU = provider.GetMinCost(out isExactCost);
        costText.text = string.Empty;
        // The pretext is shown only when the minimum is not exact, being a lower bound; an exact
        // cost is shown bare.
        if (!isExactCost)
        {
            costText.text += Localization.GetText(LocalizationTag.PROVIDER_PRICE_PRETEXT) + " ";
        }
        costText.text += Localization.GetValue(LocalizationUnit.COST_PER_TEU, costPerTEU.ToString());

        bool isExactCO2;
        int emissionsPerTEU = provider.GetMinimumCO2Usage(out isExactCO2);
        co2Text.text = string.Empty;
        // Same pretext rule as cost, applied to the minimum CO2 figure.
        if (!isExactCO2)
        {
            co2Text.text += Localization.GetText(LocalizationTag.PROVIDER_PRICE_PRETEXT) + " ";
        }
        co2Text.text += Localization.GetValue(LocalizationUnit.EMISSIONS_PER_TEU, emissionsPerTEU);

        var daysDeparture = provider.GetDepartureDays();
        // Each child at index i stands for (Weekday) i; departure days get 1.0 through seta and
        // the rest 0.15.
        for (int i = 0; i < availabilityDays.childCount; i++)
        {
            Text weekdayName = availabilityDays.GetChild(i).GetComponent<Text>();
            weekdayName.color = weekdayName.color.seta(daysDeparture.Contains((Weekday) i) ? 1.0f : 0.15f);
        }

        var daysArrive = provider.GetArrivalDays();
        // Dims every delivery child except the last, which this loop leaves as it is; then the
        // children at each arrival's daysUnderwayToShow are set to 1.0, e.g. an arrival at 2
        // lights child 2.
        for (int i = 0; i < deliveryDays.childCount - 1; i++)
        {
            Text deliveryDayName = deliveryDays.GetChild(i).GetComponent<Text>();
            deliveryDayName.color = deliveryDayName.color.seta(0.15f);
        }
        foreach (ScheduleEntry arrive in daysArrive)
        {
            Text deliveryDayName = deliveryDays.GetChild(arrive.daysUnderwayToShow).GetComponent<Text>();
            deliveryDayName.color = deliveryDayName.color.seta(1.0f);
        }

        // The icon uses the route with last mile only when it is included, and separately whether
        // last mile can be had at all.
        routeIcon.sprite = IconManager.GetRouteOptionsIcon(
            provider.GetRouteType(provider.IsOptionIncluded(ContractOption.IncludingLastMile)),
            provider.IsOptionAvailable(ContractOption.IncludingLastMile));
        routeText.text = GetRouteText();

        HandleOption(provider, lastMileOptionIcon, lastMileOptionValue, ContractOption.IncludingLastMile);
        HandleOption(provider, truckingHindranceOptionIcon, truckingHindranceOptionValue,
            ContractOption.TruckingInCaseOfHindrance);
        HandleOption(provider, moneyBackOptionIcon, moneyBackOptionValue, ContractOption.InsuranceAgainstLateArrival);

        // Track and trace has only included or unavailable, never the available state the other
        // options can show.
        if (provider.communicationLevelEnum == CommunicationLevel.TrackAndTrace)
        {
            trackTraceOptionIcon.sprite = IconManager.GetAvailabilityIcon(OptionAvailability.Included);
            trackTraceOptionValue.Localize(LocalizationTag.OPTION_AVAILABILITY_INCLUDED);
        }
        else
        {
            trackTraceOptionIcon.sprite = IconManager.GetAvailabilityIcon(OptionAvailability.Unavailable);
            trackTraceOptionValue.Localize(LocalizationTag.OPTION_AVAILABILITY_UNAVAILABLE);
        }

        var modalities = new System.Collections.Generic.List<Modality>(provider.GetModalities());
        if (modalities.Count == 1)
        {
            modalityIcon.sprite = IconManager.GetModalityIcon(modalities[0]);
            modalityText.text = Localization.GetTextOffsetted(LocalizationTag.MODALITY_0, (int) modalities[0]);
        }
        else
        {
            modalityIcon.sprite = IconManager.GetMultiModalityIcon();
            modalityText.Localize(LocalizationTag.MODALITY_MULTI);
        }

        // Always reads exactly five star children; e.g. reviewStars 3 gives three at 1.0 and two
        // at 0.35.
        for (int i = 0; i < 5; i++)
        {
            Image star = reviewStars.GetChild(i).GetComponent<Image>();
            star.color = star.color.seta(i < provider.reviewStars ? 1.0f : 0.35f);
        }

        reviewText.text = provider.reviewText;
    }

    /// <summary>
    /// Included takes precedence over available, so an option both included and available shows as
    /// included.
    /// </summary>
    private void HandleOption(Provider provider, Image icon, Text value, ContractOption option)
    {
        if (provider.IsOptionIncluded(option))
        {
            icon.sprite = IconManager.GetAvailabilityIcon(OptionAvailability.Included);
            value.Localize(LocalizationTag.OPTION_AVAILABILITY_INCLUDED);
        }
        else if (provider.IsOptionAvailable(option))
        {
            icon.sprite = IconManager.GetAvailabilityIcon(OptionAvailability.Available);
            value.Localize(LocalizationTag.OPTION_AVAILABILITY_AVAILABLE);
        }
        else
        {
            icon.sprite = IconManager.GetAvailabilityIcon(OptionAvailability.Unavailable);
            value.Localize(LocalizationTag.OPTION_AVAILABILITY_UNAVAILABLE);
        }
    }

    /// <summary>
    /// Always asks for the route including last mile, then the via cases check whether last mile is
    /// included: if so the destination is named via the hub, otherwise the hub is the end point
    /// with the destination added in parentheses.
    /// </summary>
    private string GetRouteText()
    {
        string portName = Localization.GetText(LocalizationTag.NODE_PORT);
        string northName = Localization.GetText(LocalizationTag.NODE_NORTH);
        string southName = Localization.GetText(LocalizationTag.NODE_SOUTH);
        string destiName = Localization.GetText(LocalizationTag.NODE_DESTI);
        string from = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_FROM);
        string to = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_TO);
        string via = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_VIA);
        string direct = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_DIRECT);
        
        switch (provider.GetRouteType(true))
        {
            case RouteType.PortToNorth:
                return StringUtils.JoinWords(from, portName, to, northName);
            case RouteType.PortToSouth:
                return StringUtils.JoinWords(from, portName, to, southName);
            case RouteType.PortToDestiDirect:
                return StringUtils.JoinWords(from, portName, to, destiName, direct);
            case RouteType.PortToDestiViaNorth:
                if (provider.IsOptionIncluded(ContractOption.IncludingLastMile))
                {
                    return StringUtils.JoinWords(from, portName, to, destiName, via, northName);
                }
                return StringUtils.JoinWords(from, portName, to, northName, "(" + to + " " + destiName + ")");
            case RouteType.PortToDestiViaSouth:
                if (provider.IsOptionIncluded(ContractOption.IncludingLastMile))
                {
                    return StringUtils.JoinWords(from, portName, to, destiName, via, southName);
                }
                return StringUtils.JoinWords(from, portName, to, southName, "(" + to + " " + destiName + ")");
            case RouteType.NorthToDesti:
                return StringUtils.JoinWords(from, northName, to, destiName);
            case RouteType.SouthToDesti:
                return StringUtils.JoinWords(from, southName, to, destiName);
            // Invalid returns a visible marker string; any enum value without a case falls through
            // to an empty string.
            case RouteType.Invalid:
                return "#ROUTE INVALID";
        }
        return string.Empty;
    }
}
