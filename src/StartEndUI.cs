/*
 * Full-screen fade used for scene and scenario changes. FadeOut covers the screen, blocks input,
 * fades the audio out and applies a low-pass; FadeIn uncovers the screen again. Each navigation
 * method stops any running sequence and starts a new one, which fades out and waits two seconds.
 * The sequence then quits, loads scene 0 or asks ScenarioImporter for a scenario. wasLoading
 * carries the loading indicator choice across the scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartEndUI : SingletonBehaviour<StartEndUI>
{
    /// <summary>
    /// Static so the value survives a scene load; FadeOut writes it and the next instance's
    /// OnInitialize reads it to fade in with the same indicator.
    /// </summary>
    public static bool wasLoading = false;


    public CanvasGroup canvasGroup;
    public GameObject loading;

    protected override void OnDestroying()
    {

    }

    protected override void OnEnabling()
    {

    }

    protected override void OnInitialize()
    {
        FadeIn(wasLoading);
    }

    public void FadeOut(bool showLoading = true)
    {
        gameObject.SetActive(true);
        loading.SetActive(showLoading);
        wasLoading = showLoading;
        Transition.Pop(this);
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        SingletonBehaviour<AudioEffects>.Get().FadeOut();
        SingletonBehaviour<AudioEffects>.Get().SetLowPass(.2f);
    }
    public void FadeIn(bool showLoading = true)
    {
        gameObject.SetActive(true);
        loading.SetActive(showLoading);
        Transition.Unpop(this);
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public void ExitGame()
    {
        // Stopping coroutines first means a new request replaces a pending one instead of both
        // running.
        StopAllCoroutines();
        StartCoroutine(exitGameSequence());
    }

    public bool HasPreviousScenario()
    {
        return ScenarioImporter.scenarioID > 0;
    }
    public bool HasNextScenario()
    {
        // scenarioID is used as a zero-based index. With 3 scenarios and scenarioID 1, 3 > 2, so a
        // next scenario exists; at scenarioID 2, 3 > 3 fails.
        return ScenarioImporter.scenarios.Count > ScenarioImporter.scenarioID + 1;
    }
    public bool HasScenario(int id)
    {
        return ScenarioImporter.scenarios.Count > id;
    }

    private IEnumerator exitGameSequence()
    {
        // The loading indicator is hidden when quitting, since no scene follows.
        FadeOut(false);
        yield return new WaitForSeconds(2f);
        Application.Quit();
    }

    public void GoToMainMenu()
    {
        StopAllCoroutines();
        StartCoroutine(goToMainMenuSequence());
    }

    private IEnumerator goToMainMenuSequence()
    {
        FadeOut();
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(0);
    }

    public void LoadNextScenario()
    {
        // With no scenario to move to, the request falls back to the main menu; the previous and
        // by-id loaders do the same.
        if (!HasNextScenario())
        {
            GoToMainMenu();
            return;
        }
        StopAllCoroutines();
        StartCoroutine(loadNextScenarioSequence());
    }

    private IEnumerator loadNextScenarioSequence()
    {
        FadeOut();
        yield return new WaitForSeconds(2f);
        ScenarioImporter.LoadNextScenario();
    }

    public void LoadPreviousScenario()
    {
        if (!HasPreviousScenario())
        {
            GoToMainMenu();
            return;
        }
        StopAllCoroutines();
        StartCoroutine(loadPreviousScenarioSequence());
    }

    private IEnumerator loadPreviousScenarioSequence()
    {
        FadeOut();
        yield return new WaitForSeconds(2f);
        ScenarioImporter.LoadPreviousScenario();
    }

    public void LoadScenario(int scenario)
    {
        if (!HasScenario(scenario))
        {
            GoToMainMenu();
            return;
        }
        StopAllCoroutines();
        StartCoroutine(loadScenarioSequence(scenario));
    }

    private IEnumerator loadScenarioSequence(int scenario)
    {
        FadeOut();
        yield return new WaitForSeconds(2f);
        ScenarioImporter.LoadScenario(scenario);
    }
}
