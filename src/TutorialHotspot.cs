/*
 * Shows an "indicator" transition and turns on a set of blocker objects only while the tutorial
 * step equals hotstopForStep, and hides both for any other step. The hotspotActive flag turns a
 * repeated show or hide into a no-op, so a transition is never replayed on an unchanged state.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHotspot : MonoBehaviour
{
    public TutorialStep hotstopForStep;
    public GameObject[] blockers;
    [ReadOnly]
    public bool hotspotActive;

    /// <summary>
    /// Everything starts hidden: the flag is cleared, the blockers are off and the indicator is set
    /// to its pop-start state.
    /// </summary>
    void Awake()
    {
        hotspotActive = false;
        foreach (var blocker in blockers) blocker.SetActive(false);
        Transition.PopStart(this, "indicator");
    }

    public void HideTutorialHotspot()
    {
        if (!hotspotActive) return;
        hotspotActive = false;

        foreach (var blocker in blockers) blocker.SetActive(false);
        Transition.Unpop(this, "indicator");
    }

    public void ShowTutorialHotspot()
    {
        if (hotspotActive) return;
        hotspotActive = true;

        foreach (var blocker in blockers) blocker.SetActive(true);
        Transition.Pop(this, "indicator");
    }

    /// <summary>
    /// Any step other than hotstopForStep hides the hotspot, even when it was not showing.
    /// </summary>
    public void OnTutorialStep(TutorialStep step)
    {
        if (step == hotstopForStep) ShowTutorialHotspot();
        else HideTutorialHotspot();
    }
}
