/*
 * Sets a title and an optional icon the same way HeaderCell does: the title shows only when given,
 * the icon container shows only with a sprite, and the fitter's ratio is the sprite's width over
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconCell : BaseCell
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
		// The NONE tag hides the title, so only the icon remains.
		Setup(LocalizationTag.NONE, icon);
	}
}
