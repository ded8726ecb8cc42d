/*
 * A tab that keeps its sheet's index, plays its tab transition on Activate or Deactivate, and on
 * click asks ScoreUI to show that sheet.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabButton : MonoBehaviour
{
	[Header("State")]
	public int sheetIndex;
	
	[Header("References")]
	public Text labelField;

	public void Setup(int sheetIndex, LocalizationTag label)
	{
		this.sheetIndex = sheetIndex;
		labelField.LocalizeUppercase(label);
	}

	public void Activate()
	{
		Transition.Pop(this, "tab");
	}

	public void Deactivate()
	{
		Transition.Unpop(this, "tab");
	}

	public void OnClick()
	{
		SingletonBehaviour<ScoreUI>.Get().ShowSheet(sheetIndex);
	}
}
