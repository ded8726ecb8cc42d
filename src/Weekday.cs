/// <summary>
/// Days of the week, Monday through Sunday, numbered 0 to 6.
/// </summary>
public enum Weekday {
	Monday 		= 0,
	Tuesday 	= 1,
	Wednesday 	= 2,
	Thursday 	= 3,
	Friday 		= 4,
	Saturday 	= 5,
	Sunday 		= 6
}

/// <summary>
/// Serializable pair of departure and arrival weekdays.
/// </summary>
[System.Serializable]
public struct WeekdayRange {
	public Weekday departure;
	public Weekday arrival;
}
