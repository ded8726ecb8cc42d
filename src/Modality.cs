/// <summary>
/// Three transport modes numbered from zero: truck, train and barge.
/// </summary>
public enum Modality {
	Truck		= 0,
	Train		= 1,
	Barge		= 2
}
