using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// controls the menu and its buttons
public class MenuUI : SingletonBehaviour<MenuUI>
{
    [Header("References")]
    public CanvasGroup[] canvasGroups;  // number objects that need to be disabled when the menu is closed and then enabled when it's opened
    public RectTransform kpiBoard;
    public Transform startContainer;
    public GameObject menuExitButton;
    public Button startButton;
    public Button nextButton;
    public ScenarioCard scenarioCard;
    public GameClock clock;

    bool menuOpened;    // tracks wether it's open or not
    bool gameStarted;   // only start the game once, since the state must be reset anyway when reloading we can start it once

    float rememberTutorialTimeScale;  // remember time scale during tutorial since we overwrite it

    protected override void OnEnabling() { }
    protected override void OnDestroying() { }
    /// <summary>
    /// Menu is shown over a game that starts paused, with input blocked elsewhere; otherwise the
    /// block mask is off.
    /// </summary>
    protected override void OnInitialize()
    {
        // make sure this object is active
        gameObject.SetActive(true);

        if (clock.StartsPaused())
        {
            // enable block mask around this menu
            foreach (CanvasGroup cg in canvasGroups)
            {
                cg.blocksRaycasts = true;
                cg.interactable = true;
            }

            Transition.PopEnd(this, "");
        }

        
        else
        {
            // disable block mask around this menu
            foreach (CanvasGroup cg in canvasGroups)
            {
                cg.blocksRaycasts = false;
                cg.interactable = false;
            }
            
            Transition.UnpopEnd(this, "");
        }

        startContainer.gameObject.SetActive(true);
        menuExitButton.SetActive(false);

        // immediately show this menu over a paused start, skip animation
        if (clock.StartsPaused())
            Transition.PopEnd(this, "");
    }

    void Start()
    {
        ScenarioImporter importer = SingletonBehaviour<ScenarioImporter>.Get();

        if (importer.loadedScenario != null)
        {
            scenarioCard.Setup(SingletonBehaviour<ScenarioImporter>.Get().loadedScenario);
        }
    }

    public void BackToMainMenu()
    {
        // ask for confirmation
        SingletonBehaviour<PopupUI>.Get().ShowConfirm(LocalizationTag.SCENARIO_PICKER_BACK_TO_PICKER_CONFIRM_MESSAGE,
                                                LocalizationTag.SCENARIO_PICKER_BACK_TO_PICKER_CONFIRM_ACCEPT,
                                                LocalizationTag.SCENARIO_PICKER_BACK_TO_PICKER_CONFIRM_CANCEL,
                                                BackToMainMenuConfirm);
    }

    // pressed yes to quit out of the game
    public void BackToMainMenuConfirm()
    {
        SingletonBehaviour<StartEndUI>.Get().GoToMainMenu();
    }

    /// returns menuOpened (wether menu is opened or not)
    public bool IsOpened()
    { 
        return menuOpened;
    }

    public void ShowMenu()
    {
        menuOpened = true;

        menuExitButton.SetActive(true);
        startContainer.gameObject.SetActive(false);

        // Only the tutorial freezes time here; the previous scale is restored in CloseMenu.
        if (SingletonBehaviour<TutorialManager>.Get().isTutorial)
        {
            rememberTutorialTimeScale = SingletonBehaviour<GameClock>.Get().TimeScale;
            SingletonBehaviour<GameClock>.Get().TimeScale = 0;
        }

        SingletonBehaviour<AudioEffects>.Get().SetLowPass(0.3f);

        Transition.Pop(this, "");

        // enable block mask around this menu
        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.blocksRaycasts = true;
            cg.interactable = true;
        }
    }

    /// closes the menu without starting the game
    public void CloseMenu()
    {
        // Guard keeps CloseMenu from restoring a stale tutorial time scale when the menu was not
        // opened.
        if (!menuOpened)
            return;

        menuOpened = false;

        if (SingletonBehaviour<TutorialManager>.Get().isTutorial)
        {
            SingletonBehaviour<GameClock>.Get().TimeScale = rememberTutorialTimeScale;
        }

        SingletonBehaviour<AudioEffects>.Get().DisableLowPass();

        Transition.Unpop(this, "");

        // disable block mask around this menu
        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.blocksRaycasts = false;
            cg.interactable = false;
        }
    }


    /// closes the menu, resumes the game and shows the starting overlay
    public void GameStart()
    {
        // Repeated calls do nothing, so the clock is unpaused and the intro tutorial step
        // triggered only once.
        if (gameStarted)
            return;

        gameStarted = true;

        // Start button is disabled so it cannot be pressed again after the game starts.
        startButton.interactable = false;

        clock.UnPauseClock();

        // disable block mask around this menu
        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.blocksRaycasts = false;
            cg.interactable = false;
        }

        Transition.Unpop(this, "");

        SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step01_Intro);
    }
}
