/*
 * Tooltip area whose text is Localization.GetText for a LocalizationTag picked in the inspector,
 * with four step methods that move the tag by 1 or 10 positions in the order EnumUtils.List gives.
 */
using UnityEngine;

public class LocalizedTooltipArea : BaseTooltipArea {
	[EnumSubmenus]
	public LocalizationTag localizedTooltip;
	[Buttons("-10", "Minus10", "-1", "Minus", "+1", "Plus", "+10", "Plus10")]
	public Nothing buttons;
	/// <summary>
	/// Finds the current tag's index, then takes the entry 10 positions earlier through GetLooped.
	/// </summary>
	public void Minus10() {
		var list = EnumUtils.List<LocalizationTag>();
		int currindex = list.IndexOf(localizedTooltip);
		localizedTooltip = list.GetLooped(currindex - 10);
	}
	public void Minus() {
		var list = EnumUtils.List<LocalizationTag>();
		int currindex = list.IndexOf(localizedTooltip);
		localizedTooltip = list.GetLooped(currindex - 1);
	}
	public void Plus10() {
		var list = EnumUtils.List<LocalizationTag>();
		int currindex = list.IndexOf(localizedTooltip);
		localizedTooltip = list.GetLooped(currindex + 10);
	}
	public void Plus() {
		var list = EnumUtils.List<LocalizationTag>();
		int currindex = list.IndexOf(localizedTooltip);
		localizedTooltip = list.GetLooped(currindex + 1);
	}
	public override string GetText() {
		return Localization.GetText(localizedTooltip);
	}
}
