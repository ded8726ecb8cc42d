/*
 * Single tooltip controller. Areas report hover through SetMouseHovering and SetMouseClear. Update
 * opens a balloon once an area has been hovered for timeToOpen, and closes it after timeToClose
 * without that area being hovered. Balloons come from Pool.get and are released through Unpop.
 */
using UnityEngine;

public class TooltipManager : SingletonBehaviour<TooltipManager> {
	[Header("State")]
	public BaseTooltipArea activeArea;
	public TooltipBalloon activeBalloon;
	public BaseTooltipArea hoveringArea;
	public float hoverTime;
	public float clearTime;

	[Header("References")]
	public TooltipBalloon tooltipBalloonPrefab;

	[Header("Settings")]
	public float timeToOpen = 2;
	public float timeToClose = 2;

	protected override void OnDestroying() {
		
	}

	protected override void OnEnabling() {
		
	}

	protected override void OnInitialize() {

	}

	void Update() {
		// stop the script if we don't need it.
		if (hoveringArea == activeArea) {
			hoverTime = 0;
			clearTime = 0;
			return;
		}

		// open the tooltip if we wait long enough
		if (hoveringArea != null) {
			// wait
			if (hoverTime < timeToOpen) {
				hoverTime += Time.deltaTime;
			}
			else {
				ShowTooltip(hoveringArea);
			}
		}

		// close the silly thing
		if (activeArea != null) {
			// wait
			if (clearTime < timeToClose) {
				clearTime += Time.deltaTime;
			}
			else {
				HideTooltip();
			}
		}
	}

	public void SetMouseHovering(BaseTooltipArea area) {
		if (area != null) {
			// Areas with null or empty text are skipped, which leaves the previous hover target
			// unchanged.
			if (area.GetText() == null || area.GetText().Length == 0) {
				return;
			}
		}
		if (hoveringArea != area) {
			hoverTime = 0;
			hoveringArea = area;
		}
	}

	public void SetMouseClear() {
		SetMouseHovering(null);
	}

	public void ShowTooltip(BaseTooltipArea newActiveArea) {
		if (activeArea != null) {
			HideTooltip();
		}
		activeArea = newActiveArea;
		activeBalloon = Pool.get(this, tooltipBalloonPrefab);
		activeBalloon.Setup(activeArea);
		clearTime = 0;
	}

	/// <summary>
	/// Needs activeBalloon to be set, so call it only while a tooltip is shown.
	/// </summary>
	public void HideTooltip() {
		activeBalloon.Unpop();
		activeArea = null;
		activeBalloon = null;
	}
}
