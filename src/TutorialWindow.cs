/*
 * Shows a "window" pop transition while the popup displays one of five chosen tutorial tags, and
 * hides it for any other text or when the popup closes. The shown flag makes each transition fire
 * only on a change of visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialWindow : MonoBehaviour {



    [EnumSubmenus(sublevels = 2, filter = "TUTORIAL_", defaultValue = LocalizationTag.NONE)]
    public LocalizationTag tutorialTag1;
    [EnumSubmenus(sublevels = 2, filter = "TUTORIAL_", defaultValue = LocalizationTag.NONE)]
    public LocalizationTag tutorialTag2;
    [EnumSubmenus(sublevels = 2, filter = "TUTORIAL_", defaultValue = LocalizationTag.NONE)]
    public LocalizationTag tutorialTag3;
    [EnumSubmenus(sublevels = 2, filter = "TUTORIAL_", defaultValue = LocalizationTag.NONE)]
    public LocalizationTag tutorialTag4;
    [EnumSubmenus(sublevels = 2, filter = "TUTORIAL_", defaultValue = LocalizationTag.NONE)]
    public LocalizationTag tutorialTag5;
    [ReadOnly]
    public bool shown;
    
    void Start()
    {
        Transition.PopStart(this, "window");
    }

    public void OnPopupClose()
    {
        if (!shown) return;
        Transition.Unpop(this, "window");
        shown = false;
    }

    public void OnPopupText(LocalizationTag localizationTag)
    {
        // This is true when the tag equals any of the five fields. For example, a tag equal to
        // tutorialTag3 pops a hidden window, while an unmatched tag unpops a shown one.
        bool isTutorialText = false;
        isTutorialText = isTutorialText || tutorialTag1 == localizationTag;
        isTutorialText = isTutorialText || tutorialTag2 == localizationTag;
        isTutorialText = isTutorialText || tutorialTag3 == localizationTag;
        isTutorialText = isTutorialText || tutorialTag4 == localizationTag;
        isTutorialText = isTutorialText || tutorialTag5 == localizationTag;
        // A matching tag arriving while the window is already shown does nothing, so consecutive
        // tutorial texts keep the window up without replaying the pop.
        if (isTutorialText && !shown)
        {
            Transition.Pop(this, "window");
            shown = true;
        }
        else if (!isTutorialText && shown)
        {
            Transition.Unpop(this, "window");
            shown = false;
        }
    }
}
