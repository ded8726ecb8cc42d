/// <summary>
/// 	0
///			[seaport]
///		1			2
///	 [N]			[S]
///		 \		 /
///		  >-3-<
///		 [Desti]
///		 
///		 4 = total
///		 5 = none
/// </summary>
public enum Location {
	/// <summary>
	/// Port is zero, so an unassigned Location field reads as Port, not None.
	/// </summary>
	Port 	= 0,
	North 	= 1,
	South 	= 2,
	Desti 	= 3,
	/// <summary>
	/// Total and None are not nodes on the route diagram. They follow Desti so that 0..3 stay
	/// usable as node indices.
	/// </summary>
	Total 	= 4,
	None	= 5
}
