/*
 * Balloon that shows a tooltip area's text, refreshes it every frame from GetText, and places
 * itself near the mouse one frame after Setup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TooltipBalloon : MonoBehaviour {
	public BaseTooltipArea area;

	public RectTransform myRectTRansform;
	public RectTransform balloonRectTRansform;
	public Text tooltipField;

	public Vector2 balloonPadding = new Vector2(10, 10);

	public void Setup(BaseTooltipArea area) {
		this.area = area;
		tooltipField.text = area.GetText();
		this.Pop();
		StartCoroutine(this.SetPosition());
	}

	/// <summary>
	/// Offsets the balloon from the mouse by the padding. On the right half of the screen, x drops
	/// by the balloon width plus padding; on the lower half, y rises by its height plus padding.
	/// </summary>
	public IEnumerator SetPosition() {
		yield return null;
		Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition).setz (0f);
		Vector3 worldPadding = myRectTRansform.TransformVector(balloonPadding);
		Vector3 worldSize = balloonRectTRansform.TransformVector(balloonRectTRansform.sizeDelta);

		Vector3 newpos = mouse + worldPadding.flipy();
		if (Input.mousePosition.x > Screen.width * 0.5f) {
			newpos.x -= worldSize.x + worldPadding.x;
		}
		if(Input.mousePosition.y < Screen.height * 0.5f) {
			newpos.y += worldSize.y + worldPadding.y;
		}
		myRectTRansform.position = newpos;
	}

	void Update () {
		tooltipField.text = area.GetText();
	}
}
