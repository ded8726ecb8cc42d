/*
 * A text cell set either from a localization tag or from a string with an alignment, left aligned
 * by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCell : BaseCell
{
	[Header("References")]
	public Text textField;

	public void Setup(LocalizationTag value)
	{
		textField.Localize(value);
	}
	
	public void Setup(string value, TextAnchor alignment = TextAnchor.MiddleLeft)
	{
		textField.text = value;
		textField.alignment = alignment;
	}
}
