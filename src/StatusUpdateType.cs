/// <summary>
/// Three status update kinds: opening message, insurance triggered and closing message.
/// </summary>
public enum StatusUpdateType {
	OpeningMessage 		= 0,
	InsuranceTriggered 	= 1,
	ClosingMessage 		= 2,
}
