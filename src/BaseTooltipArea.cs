/*
 * Abstract tooltip source: subclasses supply the text, and each area carries an anchor point
 * vector.
 */
using UnityEngine;

public abstract class BaseTooltipArea : MonoBehaviour {
	[PositionHandle(Space.Self)]
	public Vector3 tooltipAnchor;
	public abstract string GetText();
}
