/*
 * Translates between three views of a small route network: a start, optional middle and end
 * Location; the named RouteType built from them; and the single RouteEdge legs between two
 * Locations. Port links to North, South and Desti, and North and South each link on to Desti; any
 * other pairing maps to Invalid. The conversions keep no state and only append to caller-supplied
 * lists, which they never clear, so callers must pass empty lists or expect results to accumulate.
 */
using System.Collections.Generic;

public class RouteConversion
{
    /// <summary>
    /// Direction matters: Desti to Port or North to Port falls out of the switch and returns
    /// Invalid, as does any source other than Port, North or South.
    /// </summary>
    public static RouteEdge LocationsToEdge(Location source, Location dest)
    {
        switch (source)
        {
            case Location.Port:
                switch (dest)
                {
                    case Location.North:
                        return RouteEdge.PortToNorth;
                    case Location.South:
                        return RouteEdge.PortToSouth;
                    case Location.Desti:
                        return RouteEdge.PortToDesti;
                    // Port to itself, to None or to any other value has no edge.
                    default:
                        return RouteEdge.Invalid;
                }
            case Location.North:
                if (dest == Location.Desti)
                {
                    return RouteEdge.NorthToDesti;
                }
                break;
            case Location.South:
                if (dest == Location.Desti)
                {
                    return RouteEdge.SouthToDesti;
                }
                break;
        }

        return RouteEdge.Invalid;
    }

    /// <summary>
    /// Appends the edge's two endpoints in travel order, source first; Invalid or any unlisted edge
    /// appends nothing and leaves the list unchanged.
    /// </summary>
    public static void EdgeToLocations(RouteEdge edge, List<Location> outResult)
    {
        switch (edge)
        {
            case RouteEdge.PortToDesti:
                outResult.Add(Location.Port);
                outResult.Add(Location.Desti);
                break;
            case RouteEdge.PortToNorth:
                outResult.Add(Location.Port);
                outResult.Add(Location.North);
                break;
            case RouteEdge.PortToSouth:
                outResult.Add(Location.Port);
                outResult.Add(Location.South);
                break;
            case RouteEdge.NorthToDesti:
                outResult.Add(Location.North);
                outResult.Add(Location.Desti);
                break;
            case RouteEdge.SouthToDesti:
                outResult.Add(Location.South);
                outResult.Add(Location.Desti);
                break;
        }
    }

    /// <summary>
    /// The intermediate stop must be None except on Port-to-Desti trips, where North or South
    /// selects the via route; for example Port, North, Desti gives PortToDestiViaNorth, while
    /// North, None, Desti gives NorthToDesti.
    /// </summary>
    public static RouteType LocationsToRoute(Location source, Location intermediate, Location dest)
    {
        switch (source)
        {
            case Location.Port:
                if (dest == Location.Desti)
                {
                    switch (intermediate)
                    {
                        case Location.None:
                            return RouteType.PortToDestiDirect;
                        case Location.North:
                            return RouteType.PortToDestiViaNorth;
                        case Location.South:
                            return RouteType.PortToDestiViaSouth;
                        // Any other middle stop, such as Port or Desti itself, makes the route
                        // Invalid.
                        default:
                            return RouteType.Invalid;
                    }
                }
                else if (dest == Location.North)
                {
                    if (intermediate == Location.None)
                    {
                        return RouteType.PortToNorth;
                    }
                    return RouteType.Invalid;
                }
                else if (dest == Location.South)
                {
                    if (intermediate == Location.None)
                    {
                        return RouteType.PortToSouth;
                    }
                    return RouteType.Invalid;
                }

                // Reached when a Port source has a destination such as Port or None; control falls
                // through to the Invalid return below.
                break;
            case Location.North:
                if (dest == Location.Desti)
                {
                    if (intermediate == Location.None)
                    {
                        return RouteType.NorthToDesti;
                    }
                    return RouteType.Invalid;
                }
                break;
            case Location.South:
                if (dest == Location.Desti)
                {
                    if (intermediate == Location.None)
                    {
                        return RouteType.SouthToDesti;
                    }
                    return RouteType.Invalid;
                }
                break;
        }

        // Covers sources outside Port, North and South, such as Desti or None, and North or South
        // trips that do not end at Desti.
        return RouteType.Invalid;
    }

    /// <summary>
    /// Expands a route into its edges in travel order, so via routes yield two legs and the rest
    /// one; Invalid appends nothing. Passing each edge to EdgeToLocations repeats the junction
    /// stop, unlike RouteToLocations.
    /// </summary>
    public static void RouteToEdges(RouteType route, List<RouteEdge> outResult)
    {
        switch (route)
        {
            case RouteType.PortToDestiDirect:
                outResult.Add(RouteEdge.PortToDesti);
                break;
            case RouteType.PortToDestiViaNorth:
                outResult.Add(RouteEdge.PortToNorth);
                outResult.Add(RouteEdge.NorthToDesti);
                break;
            case RouteType.PortToDestiViaSouth:
                outResult.Add(RouteEdge.PortToSouth);
                outResult.Add(RouteEdge.SouthToDesti);
                break;
            case RouteType.PortToNorth:
                outResult.Add(RouteEdge.PortToNorth);
                break;
            case RouteType.PortToSouth:
                outResult.Add(RouteEdge.PortToSouth);
                break;
            case RouteType.NorthToDesti:
                outResult.Add(RouteEdge.NorthToDesti);
                break;
            case RouteType.SouthToDesti:
                outResult.Add(RouteEdge.SouthToDesti);
                break;
        }
    }

    /// <summary>
    /// Lists every stop once in visiting order, so a via route appends three Locations and a direct
    /// one two; this matches the source, intermediate and dest arguments of LocationsToRoute with
    /// None left out.
    /// </summary>
    public static void RouteToLocations(RouteType route, List<Location> outResult)
    {
        switch (route)
        {
            case RouteType.PortToDestiDirect:
                outResult.Add(Location.Port);
                outResult.Add(Location.Desti);
                break;
            case RouteType.PortToDestiViaNorth:
                outResult.Add(Location.Port);
                outResult.Add(Location.North);
                outResult.Add(Location.Desti);
                break;
            case RouteType.PortToDestiViaSouth:
                outResult.Add(Location.Port);
                outResult.Add(Location.South);
                outResult.Add(Location.Desti);
                break;
            case RouteType.PortToNorth:
                outResult.Add(Location.Port);
                outResult.Add(Location.North);
                break;
            case RouteType.PortToSouth:
                outResult.Add(Location.Port);
                outResult.Add(Location.South);
                break;
            case RouteType.NorthToDesti:
                outResult.Add(Location.North);
                outResult.Add(Location.Desti);
                break;
            case RouteType.SouthToDesti:
                outResult.Add(Location.South);
                outResult.Add(Location.Desti);
                break;
        }
    }
}
