/// <summary>
/// RouteEdge holds five single legs between locations, then Invalid as 5.
/// </summary>
public enum RouteEdge {
	PortToNorth 	= 0,
	PortToSouth 	= 1,
	PortToDesti 	= 2,
	NorthToDesti 	= 3,
	SouthToDesti 	= 4,
	Invalid 		= 5,
}

/// <summary>
/// RouteType adds two via routes, so NorthToDesti is 3 as an edge but 5 here.
/// </summary>
public enum RouteType {
	PortToNorth 			= 0,
	PortToSouth 			= 1,
	PortToDestiDirect 		= 2,
	PortToDestiViaNorth 	= 3,
	PortToDestiViaSouth 	= 4,
	NorthToDesti 			= 5,
	SouthToDesti 			= 6,
	Invalid 				= 7,
}
