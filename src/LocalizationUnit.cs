/// <summary>
/// Thirteen unit kinds numbered 0 to 12, with NONE as zero.
/// </summary>
public enum LocalizationUnit {
	NONE			= 0,
	TEU 			= 1,
	EMISSIONS 		= 2,
	COST 			= 3,
	COST_PER_TEU	= 4,
	EMISSIONS_PER_TEU = 5,
	TIME_SECONDS 	= 6,
	WEEK 			= 7,
	WEEK_SHORT 		= 8,
	PERCENT 		= 9,
	WORKLOAD = 10,
	QUARTER = 11,
	MINUTES = 12,
}
