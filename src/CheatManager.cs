/*
 * Holds a global cheatsEnabled flag, which is on by default in debug builds and the editor. The
 * "cheats" console command or Left Ctrl+Shift+Alt+C toggles it, and switching it on logs each line
 * of the inspector instructions text.
 */
using UnityEngine;

public class CheatManager : SingletonBehaviour<CheatManager>
{
	public static bool cheatsEnabled { get; private set; }

	[TextArea(5,10)]
	public string newLineSeparatedCheatInstructions;

	/// <summary>
	/// Static, so the default is applied only once per run and a toggled value survives the
	/// singleton being initialized again.
	/// </summary>
	static bool hasInitialized = false;

	protected override void OnDestroying() { /* do nothing */ }
	protected override void OnEnabling() { /* do nothing */ }
	protected override void OnInitialize()
	{
		// reset cheats at initialization once
		if(!hasInitialized)
		{
			hasInitialized = true;

			// enable cheats by default on debug builds
			cheatsEnabled = Debug.isDebugBuild || Application.isEditor;
		}
	}

	void Start()
	{
		SmartConsole.RegisterCommand("cheats", "toggle cheats in the game", ToggleCheats);
	}

	void ToggleCheats(string parameters)
	{
		cheatsEnabled = !cheatsEnabled;

		if(cheatsEnabled)
		{
			Debug.Log("Cheats enabled!");

			// Splits on "\n" only and drops empty lines.
			string[] instructions = newLineSeparatedCheatInstructions.Split(new string[]{"\n"}, System.StringSplitOptions.RemoveEmptyEntries);

			foreach(string instruction in instructions)
			{
				Debug.Log(instruction);
			}
		}
		else
		{
			Debug.Log("Cheats disabled!");
		}
	}

	void Update()
	{
		// scheat!
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyUp(KeyCode.C))
		{
			// Fires on the frame C is released while the three left modifier keys are held.
			ToggleCheats(string.Empty);
		}
	}

}
