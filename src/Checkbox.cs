using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// A checkbox that becomes a radio button when it has a non-empty group name.
/// </summary>
public class Checkbox : MonoBehaviour {
	[Header("On Load")]
	public string onLoadContent;
	public bool onLoadChecked = false;
	public bool onLoadInteractable = true;
	public Sprite onLoadIcon;
	public string onLoadRadioGroup;

	[ReadOnly]
	public bool interactable = true;
	[Header("State")]
	[ReadOnly]
	public bool hovering = false;
	[ReadOnly]
	public bool checkedBox = false;
	[ReadOnly]
	public string radioGroup;
	[Buttons("Toggle Checked", "ToggleChecked", "Toggle Disabled", "ToggleInteractability")]
	public Nothing checkBtn; // To make the "State" header draw

	[Header("References")]
	public Image iconObject;
	public Text contentField;
	public CanvasGroup thisCanvasGroup;
	public Image checkboxImage;
	public Sprite hoverSprite;
	public Sprite uncheckedSprite;
	public Sprite checkedSprite;
	public Sprite checkedLockedSprite;
	public Sprite radioHoverSprite;
	public Sprite radioUncheckedSprite;
	public Sprite radioCheckedSprite;
	public float interactableAlpha;
	public float hoverAlpha;
	public float disabledAlpha;

	/* Radio Button Group Logic */
	// Each group is identified by a RadioGroup
	// Each RadioGroup has list of checkboxes; only one of those checkboxes can be checked at any time
	// Radio button groups can be reused between scenes, as all groups are cleared when a scene is destroyed
	// SetRadioButton() and ClearRadio() handle registering and deregistering a checkbox in the dictionary

	public System.Action onCheckboxUpdate;

	/// <summary>
	/// This registry is static and shared across all instances, so OnSceneDestroy must clear it or
	/// it will keep references to destroyed checkboxes.
	/// </summary>
	private static Dictionary<string, List<Checkbox>> radioBtns = new Dictionary<string, List<Checkbox>>();

	public static void OnSceneDestroy() {
		radioBtns.Clear();
	}


	public bool IsRadio() {
		return radioGroup != null && radioGroup.Length > 0;
	}

	public void SetRadioButton(string radio) {
		// The checkbox leaves its previous group first, so it is never registered in two groups.
		ClearRadio();

		// set up radio button if we need to
		if (radio != null && radio.Length > 0) {
			radioGroup = radio;

			// if we aren't already radio button, add ourselves
			if (!radioBtns.ContainsKey(radioGroup)) {
				radioBtns.Add(radioGroup, new List<Checkbox>());
			}
			// AddUnique keeps repeated Reload calls from listing the same checkbox twice.
			radioBtns[radioGroup].AddUnique(this);
		}
	}

	void ClearRadio() {
		// remove ourselves if we are already part of a radio button
		if (IsRadio() && radioBtns.ContainsKey(radioGroup)) {
			radioBtns[radioGroup].Remove(this);
		}

		// An empty group name marks the checkbox as not a radio button.
		radioGroup = "";
	}

	void Awake() {
		Reload();
	}

	void OnDestroy() {
		ClearRadio();
	}

	public void SetContentText(string contentText) {
		onLoadContent = contentText;
		contentField.text = contentText;
	}

	public void SetChecked(bool checkedBox) {
		if (checkedBox != this.checkedBox) {
			// ToggleChecked raises onCheckboxUpdate, once per change.
			ToggleChecked();
		}
	}

	public void SetupCheckbox(string contentText, bool checkedBox, Sprite icon = null, bool interactable = true) {
		// Load settings for the object
		this.onLoadContent = contentText;
		this.onLoadChecked = checkedBox;
		this.onLoadInteractable = interactable;
		this.onLoadIcon = icon;
		this.onLoadRadioGroup = "";

		Reload();
	}

	public void SetupRadioButton(string radioGroup, string contentText, bool checkedBox, Sprite icon = null, bool interactable = true) {
		// Load settings for the object
		this.onLoadContent = contentText;
		this.onLoadChecked = checkedBox;
		this.onLoadInteractable = interactable;
		this.onLoadIcon = icon;
		this.onLoadRadioGroup = radioGroup;

		Reload();
	}

	public void Reload() {
		// Fill out the object with the data provided

		// Set up our object
		iconObject.transform.parent.gameObject.SetActive(onLoadIcon != null); // Enable the icon's parent, as the icon itself is always enabled
		iconObject.sprite = onLoadIcon;

		// Set up our information
		this.contentField.text = this.onLoadContent;
		this.checkedBox = this.onLoadChecked;
		this.interactable = this.onLoadInteractable;
		this.hovering = false;

		// Set up radio stuff
		SetRadioButton(this.onLoadRadioGroup);

		HandleState();
	}

	void HandleState() {
		// Set the checkbox icon
		if (IsRadio()) {
			// The locked sprite is shared between checkbox and radio. Hover only shows while
			// unchecked.
			checkboxImage.sprite = checkedBox ? (interactable ? radioCheckedSprite : checkedLockedSprite) : (hovering ? radioHoverSprite : radioUncheckedSprite);
		}
		else {
			checkboxImage.sprite = checkedBox ? (interactable ? checkedSprite : checkedLockedSprite) : (hovering ? hoverSprite : uncheckedSprite);
		}

		// Set the alpha of the Checkbox
		thisCanvasGroup.alpha = interactable ? (hovering ? hoverAlpha : interactableAlpha) : (checkedBox ? interactableAlpha : disabledAlpha);
	}

	public void ToggleChecked() {
		// Clicking a checked radio button unchecks it, leaving the group with nothing selected.
		if (IsRadio()) {
			// Enable this button
			// Disable all other buttons in this radio group
			foreach (var cb in radioBtns[radioGroup]) {
				if (cb == this) {
					continue;
				}

				cb.checkedBox = false;
				cb.HandleState();
			}
			checkedBox = !checkedBox;
			HandleState();
		}
		else {
			checkedBox = !checkedBox;
			HandleState();
		}

		if (onCheckboxUpdate != null) {
			onCheckboxUpdate();
		}
	}

	public void ToggleInteractability() {
		interactable = !interactable;
		HandleState();
	}

	public void SetInteractable(bool interactable) {
		this.interactable = interactable;
		HandleState();
	}

	public bool IsChecked() {
		return checkedBox;
	}

	public bool IsCheckedRadioGroup() {
		// A non-radio checkbox has an empty group name and is never registered, so this returns
		// false for it.
		if (!radioBtns.ContainsKey(radioGroup)) {
			return false;
		}
		foreach (var cb in radioBtns[radioGroup]) {
			if (cb.IsChecked()) {
				return true;
			}
		}
		return false;
	}

	public void OnPointerEnter() {
		// Hover changes are ignored while not interactable, so hovering cannot get stuck on after
		// the checkbox is disabled mid-hover.
		if (!interactable) { return; }
		hovering = true;
		HandleState();
	}

	public void OnPointerExit() {
		if (!interactable) { return; }
		hovering = false;
		HandleState();
	}

	public void OnPointerClick() {
		if (!interactable) { return; }
		hovering = false;
		ToggleChecked();
		HandleState();
	}
}
