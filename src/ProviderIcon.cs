/// <summary>
/// Sixteen icons, where each name's number is one more than its value.
/// </summary>
public enum ProviderIcon {
	Icon01 = 0,
	Icon02 = 1,
	Icon03 = 2,
	Icon04 = 3,
	Icon05 = 4,
	Icon06 = 5,
	Icon07 = 6,
	Icon08 = 7,
	Icon09 = 8,
	Icon10 = 9,
	Icon11 = 10,
	Icon12 = 11,
	Icon13 = 12,
	Icon14 = 13,
	Icon15 = 14,
	Icon16 = 15,
}
