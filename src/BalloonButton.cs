/*
 * A UI button that collapses down to its icon by shrinking the right padding of its content layout
 * and fading its label out, then expands while the pointer is over it. Each frame, Update eases
 * collapsePercent toward collapsePercentTarget, which OnMouseOver and OnMouseExit set. While
 * collapsing is disabled, or while the post-click timer runs, it eases toward 0 (expanded)
 * instead, and SetCollapsed applies the result. Clicks only act while popped. OnPopEvent and
 * OnUnpopEvent set that flag together with the CanvasGroup's interactivity. The public Setup
 * overloads only store values, and the private Setup pushes them into the Text and Image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BalloonButton : MonoBehaviour
{
    #region state
    [Header("State")]
    public string label;
    public Sprite icon;

    /// <summary>
    /// 0 means fully expanded and 1 fully collapsed; it is the value actually rendered.
    /// </summary>
    public float collapsePercent;
    public float collapsePercentTarget;
    /// <summary>
    /// Seconds left during which Update pulls the button toward expanded and ignores
    /// collapsePercentTarget; it is decremented only in that branch.
    /// </summary>
    public float temporaryCollapseBlocking;
    public bool popped;
    #endregion


    #region variables
    [Header("Settings")]

    [EnumSubmenus("_")]
    public LocalizationTag localizationTag;

    public bool openOnEnable;
    public bool closeOnClick;
    public bool collapsingEnabled;
    public float collapseSpeed = 8;

    public int paddingRight;

    public AnimationCurve collapsingText;
    public float onClickExpandTime = 3;

    public UnityEventSimple onClickAction;
    #endregion

    #region references
    [Header("References")]
    public Sprite defaultIcon;

    public Text labelField;
    public Image iconImage;

    public HorizontalLayoutGroup buttonContentLayout;
    public RectTransform buttonContentTransform;
    public CanvasGroup button;
    Action onClick;
    #endregion

    public void OnPopEvent()
    {
        button.interactable = true;
        button.blocksRaycasts = true;
        popped = true;
    }

    public void OnUnpopEvent()
    {
        button.interactable = false;
        button.blocksRaycasts = false;
        popped = false;
    }

    void OnEnable()
    {
        if (openOnEnable)
            Transition.Pop(this, "");

        Setup();
    }

    void Start()
    {
        Setup();

        if (collapsingEnabled)
        {
            collapsePercent = 1;
            collapsePercentTarget = 1;
        }
        else
        {
            collapsePercent = 0;
            collapsePercentTarget = 0;
        }
    }

    void Update()
    {
        if (temporaryCollapseBlocking > 0 || !collapsingEnabled)
        {
            temporaryCollapseBlocking -= Time.deltaTime;
            // Exponential easing: each frame it covers a fraction collapseSpeed.safeDelta() of the
            // remaining distance, e.g. from 1 with a factor of 0.1 it becomes 0.9, then 0.81.
            collapsePercent = collapsePercent + (0 - collapsePercent) * collapseSpeed.safeDelta();

            SetCollapsed(collapsePercent);
        }
        else
        {
            collapsePercent = collapsePercent + (collapsePercentTarget - collapsePercent) * collapseSpeed.safeDelta();

            SetCollapsed(collapsePercent);
        }
    }

    void SetCollapsed(float percent)
    {
        // Full collapse removes the label's width plus the spacing before it. With spacing 10 and
        // width 90, maxPadding is 100, so at percent 0.5 right padding becomes paddingRight minus
        // 50.
        float maxPadding = ((buttonContentLayout.spacing + labelField.rectTransform.sizeDelta.x));

        RectOffset padding = buttonContentLayout.padding;
        padding.right = paddingRight - (maxPadding * percent).roundInt();
        // The modified RectOffset is assigned back through the property rather than only edited in
        // place.
        buttonContentLayout.padding = padding;

        LayoutRebuilder.MarkLayoutForRebuild(buttonContentTransform);

        // The label's alpha follows the curve at the current percent, so the text fades as the
        // button collapses.
        labelField.color = labelField.color.seta(collapsingText.Evaluate(percent));
    }

    /// <summary>
    /// Only stores the values; the Text and Image change on the next private Setup (OnEnable, Start
    /// or a gizmo draw).
    /// </summary>
    public void Setup(string label, Sprite icon, Action onClick)
    {
        this.onClick = onClick;

        this.label = label;
        this.icon = icon;
    }

    public void Setup(string label, Action onClick)
    {
        Setup(label, null, onClick);
    }

    public void Setup(string label)
    {
        this.label = label;
    }

    void Setup()
    {
        labelField.text = label;
        iconImage.sprite = icon == null ? defaultIcon : icon;
        if (localizationTag != LocalizationTag.NONE)
            labelField.Localize(localizationTag);
    }

    /// <summary>
    /// Runs the code callback before the Inspector event, then holds the button expanded for
    /// onClickExpandTime seconds. It always unpops with the "click" tag, after an untagged Unpop
    /// when closeOnClick is set.
    /// </summary>
    public void OnClick()
    {
        if (!popped)
            return;

        if (onClick != null)
            onClick();

        onClickAction.Invoke();

        if (closeOnClick)
            Transition.Unpop(this, "");

        temporaryCollapseBlocking = onClickExpandTime;

        Transition.Unpop(this, "click");
    }

    public void OnMouseOver()
    {
        collapsePercentTarget = 0;
    }

    public void OnMouseExit()
    {
        collapsePercentTarget = 1;
    }

    /// <summary>
    /// Keeps the label and icon in sync in the editor while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Setup();
    }
}
