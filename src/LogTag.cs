/*
 * Toggles one log tag on and off, saving the choice in OPrefs under "LogTag_" plus the tag name,
 * and shows disabled tags at 0.55 alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogTag : MonoBehaviour
{
	#region Fields
	public string tagName;

	public Text tagField;
	public CanvasGroup group;

	public bool active = true;
	#endregion

	#region Methods
	public void Setup(string tag)
	{
		// An unknown tag is stored as 1, so new tags start active.
		if (!OPrefs.HasKey("LogTag_" + tag))
			OPrefs.SetInt("LogTag_" + tag, 1);

		active = OPrefs.GetInt("LogTag_" + tag) == 1;

		this.group.alpha = active ? 1f : 0.55f;
		this.tagName = tag;
		this.tagField.text = this.tagName;
		this.name = "Log Tag \"" + tag + "\"";
	}

	public void OnClick()
	{
		this.active = !this.active;
		group.alpha = active ? 1f : 0.55f;
		// Relies on Setup having set tagName.
		OPrefs.SetInt("LogTag_" + this.tagName, active ? 1 : 0);
	}
	#endregion
}
