/*
 * A singleton that runs the boot-up logo sequence and the credits panel. OnInitialize shows the
 * credits container but leaves the canvas groups non-blocking. ShowBootupLogos makes them block
 * and then runs logoSequence, which plays the start sound after the popper's delay and calls Close
 * 1.5 seconds before the sequence ends, so input is released while the last logos finish.
 * ShowCredits and CloseCredits pop the credits container and toggle blocking and the low-pass
 * filter together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// boots up the starting credits and controls exiting them
public class CreditsUI : SingletonBehaviour<CreditsUI>
{
    public CanvasGroup[] canvasGroups;  // to block interaction with the UI while showing credits
    public Transform logoSequenceContainer;
    public Transform creditsContainer;
    public AlphaPopper2 popper;
    public bool skipLogosInEditor;
    public float startDelay = 0.25f;
    public float timeBetweenLogo = 0.25f;
    public float timePerLogo = 0.3f;
    public List<AudioClip> logoPops;
    public AudioClip startSound;

    protected override void OnDestroying() { }

    protected override void OnEnabling() { }

    protected override void OnInitialize()
    {
        // make sure this object is active
        gameObject.SetActive(true);

        // disable the raycast mask
        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }

        // make sure only credits or only logo sequence is shown
        logoSequenceContainer.gameObject.SetActive(false);
        creditsContainer.gameObject.SetActive(true);

        // immediate show this UI and the container
        Transition.PopStart(this, "");
        Transition.PopStart(creditsContainer, "");

    }


    /// <summary>
    /// Outside the editor-skip case, logos show whenever StartEndUI.wasLoading is false.
    /// </summary>
    public bool ShouldShowBootupLogos()
    {
        if (Application.isEditor && skipLogosInEditor)
        {
            Debug.LogWarning("Skipped logo animations in the editor, set 'skipLogosInEditor' to false if you want them enabled in the editor");
            return false;
        }
        else
        {
            return !StartEndUI.wasLoading;
        }
    }

    public float GetLogoSequenceLength()
    {
        // Children start fwChildDelay apart and the last one runs fwDuration, plus the initial
        // fwDelay. With 4 logos, a child delay of 0.2, a duration of 1 and a delay of 0.5, that
        // gives 0.8 + 0.8 + 0.5 = 2.1 seconds.
        return logoSequenceContainer.childCount * popper.fwChildDelay + (popper.fwDuration - popper.fwChildDelay) + popper.fwDelay;
    }

    // sequence of logos that appear after each other
    public IEnumerator ShowBootupLogos()
    {
        gameObject.SetActive(true);
        Transition.PopEnd(this, "");

        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.interactable = true;
            cg.blocksRaycasts = true;
        }

        yield return StartCoroutine(logoSequence());
    }

    // returns you to main menu
    public void Close()
    {
        Transition.Unpop(this, "");

        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }
    }

    // sequence of logos appearing
    IEnumerator logoSequence()
    {
        logoSequenceContainer.gameObject.SetActive(true);
        Transition.Pop(logoSequenceContainer, "logo");

        yield return new WaitForSeconds(popper.fwDelay);

        SFXManager.Play(startSound);

        // The three waits together last fwDelay plus the full sequence length, and that length
        // already includes fwDelay.
        yield return new WaitForSeconds(GetLogoSequenceLength() - 1.5f);

        Close();

        yield return new WaitForSeconds(1.5f);

        logoSequenceContainer.gameObject.SetActive(false);
    }

    public void PlayLogoPop()
    {
        // Plays one clip picked at random from logoPops.
        SFXManager.PlayRandom(logoPops);
    }


    //show the credits
    public void ShowCredits()
    {
        Transition.Pop(creditsContainer, "");

        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.interactable = true;
            cg.blocksRaycasts = true;
        }

        // Audio is muffled with a low-pass of 0.3 while the credits are open, and CloseCredits
        // turns it off again.
        SingletonBehaviour<AudioEffects>.Get().SetLowPass(0.3f);
    }

    public void CloseCredits()
    {
        Transition.Unpop(creditsContainer, "");

        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }

        SingletonBehaviour<AudioEffects>.Get().DisableLowPass();
    }
}
