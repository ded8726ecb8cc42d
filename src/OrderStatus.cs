/// <summary>
/// Five order states numbered 0 to 4, from Unannounced to Completed.
/// </summary>
public enum OrderStatus {
	Unannounced = 0,
	Announced 	= 1,
	Active 		= 2,
	TooLate		= 3,
	Completed 	= 4,
}
