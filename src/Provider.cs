using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Provider as it appears in the .json file
/// was created via http://json2csharp.com/json-to-csharp
/// </summary>
[System.Serializable]
public class Provider
{
    /// <summary>
    /// A value of -1 marks the option as not offered, 0 as included for free, and anything above 0
    /// as purchasable at that cost per TEU.
    /// </summary>
    public int costLastMile = -1;
    public int costTruckingInCaseOfHindrance = -1;
    public int costInsuranceAgainstLateDelivery = -1;

    public string name;
    public string shortName;

    public string ID;
    public string iconID;
    public string route;
    public int communicationLevel;

    public int daysUnderwayLastMileToShow;

    public List<EdgeCO2Spec> routeCO2;


    public int reviewStars;


    public string reviewText;

    public string motto;

    public int weekActivate;
    
    public ProviderDepartureDays departureDays = new ProviderDepartureDays();
    public List<ScheduleEntry> arrivalSchedule = new List<ScheduleEntry>();

    public string insuranceMessageTitle = string.Empty;
    public string insuranceMessageBody = string.Empty;

    // Processed members
    [System.NonSerialized]
    public RouteType routeEnum;
    [System.NonSerialized]
    public ProviderIcon iconIDEnum;
    [System.NonSerialized]
    public CommunicationLevel communicationLevelEnum;

    [System.NonSerialized]
    public List<Weekday> departureDaysList = new List<Weekday>();
    [System.NonSerialized]
    public Location nodeDepartureEnum = Location.None;
    [System.NonSerialized]
    public Location nodeIntermediateEnum = Location.None;
    [System.NonSerialized]
    public Location nodeDestinationEnum = Location.None;

    /// <summary>
    /// Indexed by the integer value of ContractOption.
    /// </summary>
    private int[] optionCosts = new int[(int)ContractOption.Total];

    /// <summary>
    /// Must run once after JSON loading and before any cost, CO2 or route query, since those read
    /// only the processed members filled in here.
    /// </summary>
    public void Preprocess()
    {
        // Process all inner things
        foreach (var e in routeCO2)
            e.Preprocess();
        foreach (var e in arrivalSchedule)
            e.Preprocess();

        // Process premade days
        bool[] daysOfTheWeek = new bool[] { departureDays.monday, departureDays.tuesday, departureDays.wednesday,
                                            departureDays.thursday, departureDays.friday, departureDays.saturday, departureDays.sunday };
        // Index 0 is Monday, so Weekday must list Monday first and in this order for the cast to
        // line up.
        for( int i = 0; i < daysOfTheWeek.Length; i++ )
            if( daysOfTheWeek[i] )
                departureDaysList.Add( (Weekday) i );
        
        // Process enums from strings
        try
        {
            // A string that does not parse leaves this and every later enum in the block at its
            // default, and Location.None for the route nodes.
            iconIDEnum = (ProviderIcon)System.Enum.Parse(typeof(ProviderIcon), iconID);
            routeEnum = (RouteType)System.Enum.Parse(typeof(RouteType), route);
            List<Location> routeNodes = new List<Location>();
            RouteConversion.RouteToLocations(routeEnum, routeNodes);
            // A two-node route has no intermediate stop; with three or more, the second node is
            // the intermediate and the last is the destination.
            nodeDepartureEnum = routeNodes[0];
            nodeIntermediateEnum = routeNodes.Count >= 3 ? routeNodes[1] : Location.None;
            nodeDestinationEnum = routeNodes.last();
            communicationLevelEnum = (CommunicationLevel)communicationLevel;
        }
        catch (System.ArgumentException)
        {
            Debug.LogError("Could not parse the icon or route of provider " + ID);
        }

        // Process options
        SetOptionCost( ContractOption.IncludingLastMile,    costLastMile );
        SetOptionCost( ContractOption.TruckingInCaseOfHindrance, costTruckingInCaseOfHindrance );
        SetOptionCost( ContractOption.InsuranceAgainstLateArrival, costInsuranceAgainstLateDelivery );
    }

    /// <summary>
    /// Providers count as equal by name alone, so two entries with the same name collide in sets
    /// and dictionaries.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;
        if (obj is Provider)
        {
            Provider p = (Provider)obj;
            return p.name.Equals(name);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return name.GetHashCode();
    }

    public void SetName( string name )
    {
        this.name = name;
    }

    /// <summary>
    /// Gets the minimum CO2 for a route as CO2spec
    /// <para>Time complexity O(|complexity of all CO2 specs of this provider|)</para>
    /// </summary>
    /// <returns>the minimum CO2. Returns 0 if no CO2 specifications are found.</returns>
    public int GetMinimumCO2Usage( out bool isExactCO2 )
    {
        // With no CO2 entries at all, zero is reported as an exact value.
        if (routeCO2.Count == 0)
        {
            isExactCO2 = true;
            return 0;
        }

        // If no entry matches the route edge, int.MaxValue is returned as the minimum.
        int minCO2 = int.MaxValue, maxCO2 = int.MinValue;
        if (nodeIntermediateEnum == Location.None)
        {
            RouteEdge edge = RouteConversion.LocationsToEdge(nodeDepartureEnum, nodeDestinationEnum);
            foreach (var spec in routeCO2)
                if (spec.edgeEnum == edge)
                {
                    minCO2 = Mathf.Min(minCO2, spec.CO2);
                    maxCO2 = Mathf.Max(maxCO2, spec.CO2);
                }
        }
        else
        {
            var edge1 = RouteConversion.LocationsToEdge(nodeDepartureEnum, nodeIntermediateEnum);
            var edge2 = RouteConversion.LocationsToEdge(nodeIntermediateEnum, nodeDestinationEnum);
            foreach (var spec in routeCO2)
            {
                if (spec.edgeEnum != edge1)
                    continue;
                // When the last mile is not included, only the first leg counts toward the total.
                if( IsOptionIncluded( ContractOption.IncludingLastMile ) == false )
                {
                    minCO2 = Mathf.Min(minCO2, spec.CO2);
                    maxCO2 = Mathf.Max(maxCO2, spec.CO2);
                }
                else
                {
                    // A sum is only taken when a matching second-leg entry exists; otherwise
                    // the first leg counts alone.
                    int secondLegMin = int.MaxValue, secondLegMax = int.MinValue;
                    foreach (var spec2 in routeCO2)
                        if (spec2.edgeEnum == edge2 && IsOptionIncluded( ContractOption.IncludingLastMile ))
                        {
                            secondLegMin = Mathf.Min(secondLegMin, spec2.CO2);
                            secondLegMax = Mathf.Max(secondLegMax, spec2.CO2);
                        }
                    if (secondLegMin == int.MaxValue) secondLegMin = secondLegMax = 0;

                    minCO2 = Mathf.Min(minCO2, spec.CO2 + secondLegMin);
                    maxCO2 = Mathf.Max(maxCO2, spec.CO2 + secondLegMax);
                }
            }
        }

        // The value is exact only when every matching entry gives the same figure and last mile
        // cannot be bought as an extra.
        isExactCO2 = minCO2 == maxCO2 && IsOptionPurchasable(ContractOption.IncludingLastMile) == false;
        return minCO2;
    }

    /// <summary>
    /// returns true if and only if the provider has a CO2 usage entry for a route <c>edge</c> for the modality <c>modality</c>
    /// Time Complexity: O(|complexity of all CO2 specs of this provider|)
    /// </summary>
    /// <param name="edge">the edge of the route to check for extra CO2 usage</param>
    /// <param name="modality">the modality of the route to check for extra CO2 usage</param>
    /// <returns></returns>
    public bool HasCO2Usage(RouteEdge edge, Modality modality)
    {
        foreach (var spec in routeCO2)
            if (spec.edgeEnum == edge && spec.modalityEnum == modality)
                return true;
        return false;
    }

    /// <summary>
    /// returns the CO2 usage obtained from the JSON config for a route <c>edge</c> for the modality <c>modality</c>
    /// Time Complexity: O(|complexity of all CO2 specs of this provider|)
    /// </summary>
    /// <param name="edge">the edge of the route to check for extra CO2 usage</param>
    /// <param name="modality">the modality of the route to check for extra CO2 usage</param>
    public int GetCO2Usage(RouteEdge edge, Modality modality)
    {
        // Returns the first matching entry, so duplicate edge and modality pairs after it are
        // ignored.
        foreach (var spec in routeCO2)
            if (spec.edgeEnum == edge && spec.modalityEnum == modality)
                return spec.CO2;
        Debug.LogError("Provider " + this.name + " specified no CO2 for " + edge + " and " + modality);
        return 0;
    }

    /// <summary>
    /// Time complexity O(|all schedule entries|)
    /// </summary>
    /// <returns></returns>
    public HashSet<Modality> GetModalities()
    {
        HashSet<Modality> modalities = new HashSet<Modality>();
        foreach (var e in arrivalSchedule)
            foreach (var scheduleOption in e.simulationOptions)
                modalities.Add(scheduleOption.modalityEnum);
        return modalities;
    }

    public ReadOnlyCollection<Weekday> GetDepartureDays()
    {
        return departureDaysList.AsReadOnly();
    }

    public ReadOnlyCollection<ScheduleEntry> GetArrivalDays()
    {
        return arrivalSchedule.AsReadOnly();
    }

    /// <summary>
    /// Gets the minimum base cost for shipping all arrival days.
    /// <para>Time Complexity : O(|arrival schedule|)</para>
    /// </summary>
    /// <returns>the base cost</returns>
    public int GetMinCost(out bool isExactCost)
    {
        // With an empty schedule this returns int.MaxValue, and the cost is not exact because max
        // stays 0.
        int minCost = int.MaxValue, maxCost = 0;
        foreach (var se in arrivalSchedule)
        {
            minCost = Mathf.Min(se.baseCost, minCost);
            maxCost = Mathf.Max(se.baseCost, maxCost);
        }

        // Any purchasable option makes the shown cost a lower bound, e.g. a base cost of 500 plus
        // a 50 option.
        isExactCost = minCost == maxCost && HasAnyPurchasableOption() == false;
        return minCost;
    }


    public bool HasAnyPurchasableOption()
    {
        // Only a cost above 0 counts; included (0) and unavailable (-1) options do not.
        for (int i = 0; i < optionCosts.Length; ++i)
            if (optionCosts[i] > 0)
                return true;
        return false;
    }

    public int GetOptionCostPerTEU(ContractOption option)
    {
        return optionCosts[(int) option];
    }
    
    public void SetOptionCost(ContractOption option, int cost)
    {
        optionCosts[(int) option] = cost;
    }

    public bool IsOptionAvailable(ContractOption option)
    {
        // Available means either included or purchasable.
        return GetOptionCostPerTEU(option) >= 0;
    }
    
    public bool IsOptionIncluded(ContractOption option)
    {
        return GetOptionCostPerTEU(option) == 0;
    }
    
    public bool IsOptionPurchasable(ContractOption option)
    {
        return GetOptionCostPerTEU(option) > 0;
    }

    /// <summary>
    /// A departure from North or South yields the leg to Desti; only Port departures depend on the
    /// intermediate node and the last-mile flag.
    /// </summary>
    public RouteType GetRouteType(bool IncludeLastMile = true)
    {
        switch (nodeDepartureEnum)
        {
            case Location.Port:
                break;
            case Location.North:
                return RouteType.NorthToDesti;
            case Location.South:
                return RouteType.SouthToDesti;
            default:
                return RouteType.Invalid;
        }

        switch (nodeIntermediateEnum)
        {
            case Location.North:
                return IncludeLastMile ? RouteType.PortToDestiViaNorth : RouteType.PortToNorth;
            case Location.South:
                return IncludeLastMile ? RouteType.PortToDestiViaSouth : RouteType.PortToSouth;
            default:
                    // With no intermediate node, the route type follows the destination alone.
                    switch (nodeDestinationEnum)
                    {
                        case Location.North:
                            return RouteType.PortToNorth;
                        case Location.South:
                            return RouteType.PortToSouth;
                        case Location.Desti:
                            return RouteType.PortToDestiDirect;
                        default:
                            return RouteType.Invalid;
                    }
        }
    }
    
    public override string ToString()
    {
        return name;
    }
}
