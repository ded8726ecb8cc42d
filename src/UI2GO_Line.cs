/*
 * Stretches this RectTransform each frame into a bar from go's screen point to ui's anchored
 * position: centred at their midpoint, rotated by the angle from up, thickness wide and as tall as
 * the distance between them.
 */
using UnityEngine;

public class UI2GO_Line : MonoBehaviour {
	public GameObject go;
	public RectTransform ui;
	public float thickness;

	RectTransform rtrans;

	void Start () {
		rtrans = GetComponent<RectTransform>();
		UpdateLine();
	}

	void UpdateLine() {
		Vector2 goPos = Camera.main.WorldToScreenPoint(go.transform.position).castxy();
		Vector2 uiPos = ui.anchoredPosition;

		rtrans.anchoredPosition = (goPos + uiPos) / 2;
		rtrans.eulerAngles = Vector3.zero.setz(-(goPos - uiPos).angle(Vector2.up));
		rtrans.sizeDelta = new Vector2(thickness, (goPos - uiPos).magnitude);
	}
	
	void Update () {
		UpdateLine();
	}
}
