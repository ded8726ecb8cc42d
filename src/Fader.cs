/*
 * Fades the Image on this object out after each enable, lowering alpha from startAlpha by speed
 * per second until it snaps to exactly zero and updates stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour {
	private Image fadingForeground;
	private float alpha;

	/// <summary>
	/// With the defaults, 1.2 / 1.5 gives a fade lasting 0.8 seconds.
	/// </summary>
	public float startAlpha = 1.2f;
	public float speed = 1.5f;

	private void Awake(){
		fadingForeground = GetComponent<Image>();
	}

	private void OnEnable(){
		alpha = startAlpha;
	}

	private void Update () {
		if(alpha < 0.0001f){
			return;
		}
		alpha -= Time.deltaTime * speed;
		fadingForeground.color = fadingForeground.color.seta(alpha);
		if(alpha < 0.0001f){
			alpha = 0;
			fadingForeground.color = fadingForeground.color.seta(alpha);
		}
	}
}
