/*
 * Collects the TutorialHotspot components under this object at initialization and forwards hide
 * requests and tutorial steps to each of them.
 */
using UnityEngine;

public class TutorialHelperUI : SingletonBehaviour<TutorialHelperUI>
{
    public TutorialHotspot[] hotspots;

    protected override void OnDestroying()
    {

    }

    protected override void OnEnabling()
    {

    }

    protected override void OnInitialize()
    {
        gameObject.SetActive(true);
        // Filled once here, so hotspots added later are not included, and by default
        // GetComponentsInChildren skips inactive children.
        hotspots = GetComponentsInChildren<TutorialHotspot>();
    }

    public void HideTutorialHotspots()
    {
        foreach (var item in hotspots)
        {
            item.HideTutorialHotspot();
        }
    }

    public void OnTutorialStep(TutorialStep step)
    {
        foreach (var item in hotspots)
        {
            item.OnTutorialStep(step);
        }

    }


}
