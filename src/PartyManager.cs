/*
 * Singleton entry point for effects. Confetti takes a copy of the confetti prefab from Pool,
 * scales it relative to the prefab, places it at the position plus flashOffset and starts its
 * lifetime timer. FlashUI shows the UI flash container and sets its duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyManager : SingletonBehaviour<PartyManager> {

	public FlashScript originalFlash;
	public FlashScript originalUIFlash;
	public Image uiFlashContainer;
	public ParticleSystem originalConfetti;
	public Vector3 flashOffset;


	protected override void OnInitialize () { }
	protected override void OnEnabling () { }
	protected override void OnDestroying () { }

	public static void FlashUI (Color color, float duration = 0.25f) {
		instance.uiFlashContainer.gameObject.SetActive(true);
		instance.uiFlashContainer.SendMessage("Unpop");
		instance.uiFlashContainer.GetComponent<AlphaPopper2>().rvDuration = duration;
	}

	public static void Confetti (Vector3 position, float size = 1) {
		Confetti(position, Color.white, size);
	}

	public static void Confetti (Vector3 position, Color color, float size = 1) {
		var go = Pool.get(instance.originalConfetti.gameObject);
		go.transform.localScale = instance.originalConfetti.transform.localScale * size;
		go.transform.position = position + instance.flashOffset;

		// Initialize must run on every reuse; otherwise the previous countdown, already at or
		// below zero, sends the object straight back.
		go.GetComponent<ConfettiScript>().Initialize();
		Dump.me(go);
	}

}
