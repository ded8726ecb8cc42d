/*
 * A title cell with an optional icon. Each Setup shows the title only when one is given and shows
 * the icon container only when there is a sprite. The icon's aspect ratio is taken from the
 * sprite's bounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderCell : BaseCell
{
	[Header("References")]
	public Text titleField;
	public Image iconField;
	public GameObject iconContainer;
	public AspectRatioFitter iconFitter;

	public void Setup(LocalizationTag title, Sprite icon = null)
	{
		titleField.gameObject.SetActive(title != LocalizationTag.NONE);
		titleField.LocalizeUppercase(title);
		iconContainer.SetActive(icon != null);
		iconField.sprite = icon;
		if (icon != null)
		{
			var s = icon.bounds.size;
			// Width over height: bounds of 2 by 1 give a ratio of 2.
			iconFitter.aspectRatio = s.x / s.y;
		}
	}
	
	public void Setup(string title, Sprite icon = null)
	{
		titleField.gameObject.SetActive(title != null && title.Length > 0);
		titleField.text = title;
		iconContainer.SetActive(icon != null);
		iconField.sprite = icon;
		if (icon != null)
		{
			var s = icon.bounds.size;
			iconFitter.aspectRatio = s.x / s.y;
		}
	}

	public void Setup(Sprite icon)
	{
		// The NONE tag hides the title, so only the icon is shown.
		Setup(LocalizationTag.NONE, icon);
	}
	
}
