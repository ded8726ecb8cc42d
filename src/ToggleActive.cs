/*
 * Toggle reads activeInHierarchy, so a target under an inactive parent is switched on, not off.
 */
using UnityEngine;

public class ToggleActive : MonoBehaviour {
	public GameObject toToggle;

	public void Toggle() {
		toToggle.SetActive(!toToggle.activeInHierarchy);
	}

	public void SetActive() {
		toToggle.SetActive(true);
	}

	public void SetInactive() {
		toToggle.SetActive(false);
	}
}
