/*
 * Tooltip area that returns the fixed text entered in the tooltip field.
 */
using UnityEngine;

public class SimpleTooltipArea : BaseTooltipArea {
	[TextArea(3, 10)]
	public string tooltip;

	public override string GetText() {
		return tooltip;
	}
}
