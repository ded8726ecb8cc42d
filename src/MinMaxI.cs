/// <summary>
/// Serializable struct of four integers: min and max, plus separate minLimit and maxLimit.
/// </summary>
[System.Serializable]
public struct MinMaxI {
	public int min;
	public int max;
	public int minLimit;
	public int maxLimit;
}
