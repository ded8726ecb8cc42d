/*
 * Fills a scenario selection card from a Scenario and passes presses on to ScenarioSelectorUI when
 * one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenarioCard : MonoBehaviour {

    [Header("References")]
    public GameObject               cardHider;
    public Button                   button;
    public Text                     quarterField;
    public Text                     titleField;
    public Text                     descriptionField;

    [HideInInspector]
    public Scenario scenario;

    //========================
    // Logic Methods
    //========================
    public void Setup (Scenario scenario) {
        this.scenario = scenario;

		// Tutorial scenarios get the tutorial label; others show quarter text built from
		// scenarioID.
		if (scenario.IsTutorial()) {
			quarterField.LocalizeUppercase(LocalizationTag.QUARTER_TUTORIAL);
		} else {
        	quarterField.LocalizeUppercase(LocalizationUnit.QUARTER, scenario.scenarioID);
        }
        titleField.text = scenario.general.name;
        descriptionField.text = scenario.general.message;

        // Without a ScenarioSelectorUI the button is hidden, and OnCardPress does nothing.
        button.gameObject.SetActive(SingletonBehaviour<ScenarioSelectorUI>.Exists());
    }

    public void OnCardPress () {
        if (SingletonBehaviour<ScenarioSelectorUI>.Exists())
            SingletonBehaviour<ScenarioSelectorUI>.Get().PickCard(this);
    }
}
