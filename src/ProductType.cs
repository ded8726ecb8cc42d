/// <summary>
/// Three priority levels numbered 0 to 2, followed by None as 3.
/// </summary>
public enum ProductType {
	HighPriority 	= 0,
	MediumPriority 	= 1,
	LowPriority 	= 2,
	None			= 3
}
