/// <summary>
/// Total is a count of the levels and must remain last.
/// </summary>
public enum CommunicationLevel
{


	/// <summary>
	/// Tells the level of communication with which no tracking and tracing (TT)
	/// is supported.
	/// </summary>
	Manual,

	/// <summary>
	/// Tells the level of communication with which no tracking and tracing is
	/// supported.
	/// </summary>
	Automatic,

	/// <summary>
	/// Tells the level of communication from which downwards some tracking
	/// and tracing (TT) is supported.
	/// </summary>
	TrackAndTrace,

	/// <summary>
	/// Gives back how many different levels of communication there are.
	/// </summary>
	Total,
}
