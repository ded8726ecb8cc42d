/*
 * Singleton debug panel gated by a numeric code. Open shows the container and focuses codeField.
 * Update keeps polling the field and unlocks as soon as its text parses to unlockKey, with no
 * submit needed. HandleState maps the opened and unlocked flags to the visibility of the
 * container, unlocker and buttons. Close and OnInitialize reset both flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Log : SingletonBehaviour<Log>
{

	#region Fields

	[Header("Settings")]
	public int unlockKey = 0;

	[Header("References")]
	public Text stateInfo;
	public GameObject container;
	public GameObject unlocker;
	public GameObject buttons;
	public InputField codeField;
	public AudioClip errorClip;
	public AudioClip unlockClip;

	[Header("Dynamic")]
	public bool unlocked = false;
	public bool opened = false;

	#endregion

	#region Methods
	public void Close()
	{
		codeField.text = string.Empty;
		unlocked = false;
		opened = false;
		HandleState();
	}

	public void Open()
	{
		codeField.text = string.Empty;
		opened = true;
		HandleState();

		EventSystem.current.SetSelectedGameObject(codeField.gameObject, null);
		codeField.OnPointerClick(new PointerEventData(EventSystem.current));

		// In development builds and the editor, the key is filled in and submitted at once, so the
		// panel opens already unlocked.
		if (Debug.isDebugBuild || Application.isEditor)
		{
			codeField.text = "" + unlockKey;
			UnlockAttempt();
		}
	}

	void HandleState()
	{
		this.container.SetActive(this.opened);
		this.unlocker.SetActive(!this.unlocked);
		this.buttons.SetActive(this.unlocked);
	}

	bool IsCodeFieldValid()
	{
		int code;
		// int.TryParse accepts leading zeros, so with unlockKey 42 the text "042" also matches.
		return codeField.text != null && codeField.text.Length > 0 && int.TryParse(codeField.text, out code) && code == unlockKey;
	}

	public void UnlockAttempt()
	{
		// Once unlocked, further attempts are ignored until Close resets the flag.
		if (unlocked)
			return;

		int code;
		if (codeField.text != null && codeField.text.Length > 0 && int.TryParse(codeField.text, out code) && code == unlockKey)
		{
			unlocked = true;
			this.HandleState();
			SFXManager.Play(unlockClip);
			// The field is cleared on both success and failure.
			codeField.text = string.Empty;
		}
		else
		{
			SFXManager.Play(errorClip);
			codeField.text = string.Empty;
		}
	}

	void Update()
	{
		if (opened && unlocked)
		{
			// Shows Time.time on every frame while the panel is open and unlocked.
			stateInfo.text = "Time: " + Time.time;
		}
		else if (opened && IsCodeFieldValid())
		{
			UnlockAttempt();
		}
	}
	#endregion

	#region Abstract Implementations
	protected override void OnInitialize()
	{
		codeField.text = string.Empty;
		unlocked = false;
		opened = false;
		HandleState();
	}

	protected override void OnEnabling()
	{
	}

	protected override void OnDestroying()
	{
	}
	#endregion

}
