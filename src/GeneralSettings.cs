/*
 * Applies app-wide settings from a singleton. Start pushes the serialized sleep, cursor and
 * background flags to the engine through the static setters. Update quits on Escape and, when
 * cheats are on, handles the editor pause and time-scale keys.
 */
using UnityEngine;

public class GeneralSettings : SingletonBehaviour<GeneralSettings> {

	public bool screenCanSleep;
	public bool quitOnUnfocus;

	[Header("Unity Game Performance")]
	public bool crashReportingEditor;
	public bool showCursor = true;
	public bool runInBackground = true;
	public bool quitOnEscape = true;
	public bool pauseEditorOnP = true;
	public bool crashReportingDevelopment = true;
	public bool crashReportingLive = true;

	protected override void OnInitialize () { }
	protected override void OnEnabling () { }
	protected override void OnDestroying () { }

	void CustomAwake () {
	}

	void Start () {
		SetScreenCanSleep(screenCanSleep);
		ShowCursor(showCursor);
		SetRunInBackground(runInBackground);
	}

	void OnApplicationPause (bool value) {
		// Quits only on a pause event whose value is true, never on resume.
		if (quitOnUnfocus && value) {
			Application.Quit();
		}
	}

	void Update () {
		if (quitOnEscape && Input.GetKeyUp(KeyCode.Escape)) {
			Application.Quit();
		}
		if (CheatManager.cheatsEnabled) {
			if (pauseEditorOnP && Input.GetKeyDown(KeyCode.P)) {
				Debug.Break();
			}
			// PageUp and PageDown scale by 1.25 per press, so one press of each returns to the
			// same rate; Home resets the scale to 1.
			if (Input.GetKeyUp(KeyCode.PageUp)) Time.timeScale *= 1.25f;
			if (Input.GetKeyUp(KeyCode.PageDown)) Time.timeScale /= 1.25f;
			if (Input.GetKeyUp(KeyCode.Home)) Time.timeScale = 1;
			if (Input.GetKeyUp(KeyCode.End)) {
				// End steps the scale up to 10, 25, then 50; at 50 or above it leaves the scale
				// unchanged.
				if (Time.timeScale < 10) Time.timeScale = 10;
				else if (Time.timeScale < 25) Time.timeScale = 25;
				else if (Time.timeScale < 50) Time.timeScale = 50;
			}
		}
	}

	/// <summary>
	/// Each setter needs the singleton instance and also stores the value on it, so the inspector
	/// field matches what the engine was given.
	/// </summary>
	public static void SetScreenCanSleep (bool screenCanSleep) {
		instance.screenCanSleep = screenCanSleep;
		Screen.sleepTimeout = screenCanSleep ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}

	public static void ShowCursor (bool showCursor) {
		instance.showCursor = showCursor;
		Cursor.visible = showCursor;
	}

	public static void SetRunInBackground (bool runInBackground) {
		instance.runInBackground = runInBackground;
		Application.runInBackground = runInBackground;
	}

}
