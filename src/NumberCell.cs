/*
 * Formats a whole number with a unit, or leaves the field blank when the value is zero and hiding
 * is requested.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberCell : BaseCell
{
	[Header("References")]
	public Text numberField;

	public void Setup(LocalizationUnit unit, int value, bool hideIfZero = false)
	{
		if (value == 0 && hideIfZero)
			numberField.text = string.Empty;
		else
			numberField.Localize(unit, value);
	}
}
