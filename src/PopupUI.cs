/*
 * Shows a modal popup that steps through a queue of localization tags one at a time, ending in an
 * accept button and, for confirm popups, a cancel button. ShowMessage or ShowConfirm resets the
 * queue, stores the callbacks and opens the popup, and AddMessage can append more tags before the
 * buttons are decided. Next animates to the following tag inside a coroutine, and the nexting flag
 * blocks Accept, Cancel and further Next calls until it finishes. Accept and Cancel close the
 * popup and then run their callback, while Kill closes it without one. Tutorial windows found
 * under the popup are told of every displayed tag and of each close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup that allow sequential Localization.
/// </summary>
public class PopupUI : SingletonBehaviour<PopupUI> {

    //========================
    // Type Definitions
    //========================
    private enum PopupType {
        Message,
        Confirm,
    }

    //========================
    // Settings
    //========================
    [Header("Settings")]
    public LocalizationTag  defaultAcceptButtonText;
    public LocalizationTag  defaultCancelButtonText;
    public LocalizationTag  nextButtonText;
    /// <summary>
    /// Seconds between hiding the old text and showing the next one in nextSequence.
    /// </summary>
    public float            showNextTextDelay;
    /// <summary>
    /// Seconds after the first text appears before the buttons are shown.
    /// </summary>
    public float            startupDelay;
    /// <summary>
    /// When set, the watch is shown on open and closed on close, but only if WatchesUI exists and
    /// the game clock is not paused.
    /// </summary>
    public bool             showWatch;

    //========================
    // References
    //========================
    [Header("References")]
    public Text                                 textField;
    public BalloonButton                        nextButton;
    public BalloonButton                        acceptButton;
    public BalloonButton                        cancelButton;

    public TutorialWindow[]        tutorialWindows;

    public CanvasGroup[]        canvasGroups;

    //========================
    // State
    //========================
    private List<LocalizationTag>       messages = new List<LocalizationTag>();
    private PopupType                   currentPopupType;
    /// <summary>
    /// Index into messages of the text on screen; it can pass messages.Count if Next is called on
    /// the last tag.
    /// </summary>
    private int                         currentIndex;
    /// <summary>
    /// True while nextSequence runs; Accept, Cancel and Next are ignored meanwhile.
    /// </summary>
    private bool                        nexting;
    
    private Action                      onAccept;
    private Action                      onCancel;

    /// <summary>
    /// Guards Close and the forced accept and cancel, so they act only on an open popup.
    /// </summary>
    private bool                        opened;
		
		//========================
		// Sound Effects
		//========================
		public List<AudioClip>        positiveClips;
		public List<AudioClip>        negativeClips;
		public List<AudioClip>        shortClips;
		
    //========================
    // MonoBehaviour Methods
    //========================
    protected override void OnInitialize () {
        // Always active
        gameObject.SetActive(true);
        
        // Instant close
        Transition.PopStart(this);

        // Setup
        foreach (CanvasGroup canvasGroup in canvasGroups) {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        // The next button label is set once here; the accept and cancel labels are set on each
        // Show call. The tutorialWindows array assigned in the inspector is then replaced by the
        // TutorialWindow components found on this object and its active children.
        nextButton.Setup(Localization.GetText(nextButtonText));

        // Tutorial
        tutorialWindows = GetComponentsInChildren<TutorialWindow>();
    }

    protected override void OnEnabling () {
    }

    protected override void OnDestroying () {
    }

    /// <summary>
    /// Hacky method that allows developer to instantly accept the open dialog.
    /// </summary>
    public void HackyForceAccept() {
        if (!opened)
            return;

        // Jumping to the last index, stopping openSequence and any nextSequence, and clearing
        // nexting are all needed, because a set nexting would make Accept return without doing
        // anything.
        currentIndex = messages.Count - 1;
        StopAllCoroutines();
        nexting = false;

        HandleButtonVisibility();

        // Accept runs the stored callback before the lines below drop both callbacks.
        Accept();
        // Clear actions
        onAccept = null;
        onCancel = null;
    }

    /// <summary>
    /// Hacky method that allows developer to instantly cancel the open dialog.
    /// </summary>
    public void HackyForceCancel() {
        if (!opened)
            return;

        // Same steps as HackyForceAccept, ending in Cancel instead.
        currentIndex = messages.Count - 1;
        StopAllCoroutines();
        nexting = false;

        HandleButtonVisibility();

        Cancel();
        // Clear actions
        onAccept = null;
        onCancel = null;
    }

    void Update() {
        // Custom universal keyboard combos.
        if (CheatManager.cheatsEnabled && Input.GetKey(KeyCode.LeftControl)) {
            // Cheat combo: with cheats enabled and left Control held, releasing A forces accept
            // and releasing C forces cancel.
            if (Input.GetKeyUp(KeyCode.A)) {
                HackyForceAccept();
            }
            else if (Input.GetKeyUp(KeyCode.C)) {
                HackyForceCancel();
            }
        }
        
        // Only allow these on dev builds
        if (Debug.isDebugBuild || Application.isEditor) {
            // Test popups for debug builds and the editor, with left Shift held: Q shows a
            // four-tag series, W one message, E a one-tag confirm and R a four-tag confirm, each
            // logging a warning from its callbacks.
            if (Input.GetKey(KeyCode.LeftShift)) {
                if (Input.GetKeyUp(KeyCode.Q)) {
                    ShowMessage(LocalizationTag.DAY_0);
                    // These appends still count after ShowMessage, because the buttons are decided
                    // only after openSequence's frame wait and startupDelay.
                    AddMessage(LocalizationTag.DAY_1);
                    AddMessage(LocalizationTag.DAY_2);
                    AddMessage(LocalizationTag.DAY_3);
                    SetOnAcceptListener(() => { Debug.LogWarning("Series of messages accepted"); });
                }
                if (Input.GetKeyUp(KeyCode.W)) {
                    ShowMessage(LocalizationTag.DELIVER_DAYS_0);
                    SetOnAcceptListener(() => { Debug.LogWarning("Single message accepted"); });
                }
                if (Input.GetKeyUp(KeyCode.E)) {
                    ShowConfirm(LocalizationTag.DAY_0);
                    SetOnAcceptListener(() => { Debug.LogWarning("Single message confirm dialog accepted"); });
                    SetOnCancelListener(() => { Debug.LogWarning("Single message confirm dialog canceled"); });
                }
                if (Input.GetKeyUp(KeyCode.R)) {
                    ShowConfirm(LocalizationTag.DAY_0);
                    AddMessage(LocalizationTag.DAY_1);
                    AddMessage(LocalizationTag.DAY_2);
                    AddMessage(LocalizationTag.DAY_3);
                    SetOnAcceptListener(() => { Debug.LogWarning("Series of messages confirm dialog accepted"); });
                    SetOnCancelListener(() => { Debug.LogWarning("Series of messages confirm dialog canceled"); });
                }
            }
        }
    }

    /// <summary>
    /// Notifies the watching tutorial windows about the upcoming text.
    /// </summary>
    /// <param name="localizationTag">New text to be displayed.</param>
    private void UpdateTutorialWindowsWithTag (LocalizationTag localizationTag) {
        // Each window is told which tag is about to be shown.
        foreach (TutorialWindow window in tutorialWindows) {
            window.OnPopupText(localizationTag);
        }
    }

    /// <summary>
    /// Notifies the watching tutorial windows about closing.
    /// </summary>
    private void UpdateTutorialWindowsWithClose () {
        foreach (TutorialWindow window in tutorialWindows) {
            window.OnPopupClose();
        }
    }


    //========================
    // Logic Methods
    //========================
    private void Open () {
        opened = true;

        Transition.Pop(this);

        foreach (CanvasGroup canvasGroup in canvasGroups) {
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        // Muffles audio while the popup is open; Close sets the filter back to 1.
        SingletonBehaviour<AudioEffects>.Get().SetLowPass(0.3f);

        // The text and buttons are set inside the coroutine, not here, so tags added in the same
        // frame after the Show call are included.
        StartCoroutine(openSequence());

        //========================
        // Watch
        //========================
        if (SingletonBehaviour<WatchesUI>.Exists() && !SingletonBehaviour<GameClock>.Get().IsPaused && showWatch) {
            SingletonBehaviour<WatchesUI>.Get().ShowTime();
        }
    }

    private IEnumerator openSequence () {
        // All three buttons start hidden, so none can be pressed before startupDelay has passed.
        nextButton.gameObject.SetActive(false);
        acceptButton.gameObject.SetActive(false);
        cancelButton.gameObject.SetActive(false);

        // Wait a frame
        yield return null;

        DisplayCurrentMessage();

        yield return new WaitForSeconds(startupDelay);

        // Button visibility is decided only after the delay, from the queue as it stands then.
        HandleButtonVisibility();
    }
		
    private void Close () {
        // A second Close does nothing, so the tutorial windows and the watch are notified once.
        if (!opened)
            return;
        
        opened = false;

        Transition.Unpop(this);

        foreach (CanvasGroup canvasGroup in canvasGroups) {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        SingletonBehaviour<AudioEffects>.Get().SetLowPass(1f);

        // Notify about closing.
        UpdateTutorialWindowsWithClose();

        //========================
        // Watch
        //========================
        if (SingletonBehaviour<WatchesUI>.Exists() && !SingletonBehaviour<GameClock>.Get().IsPaused && showWatch) {
            SingletonBehaviour<WatchesUI>.Get().Close();
        }
    }

    public void Kill () {
        // Stops a pending open or next sequence and closes with no sound and no callback.
        StopAllCoroutines();
        nexting = false;
        Close();
    }

    public void Accept () {
        // Ignored while the text is changing between tags.
        if (nexting) return;

				SFXManager.PlayRandom(positiveClips, 0.45f, 1f, 0.5f, false);
        // Because the popup closes before the callback runs, a callback that opens a new popup is
        // not undone by this Close.
        Close();
        if (onAccept != null) onAccept();
    }

    public void Cancel () {
        if (nexting) return;
				
				SFXManager.PlayRandom(negativeClips, 0.45f, 1f, 0.5f, false);
        Close();
        if (onCancel != null) onCancel();
    }

    public void Next () {
        // A call made while a transition is running is dropped, not queued.
        if (!nexting) {
            StartCoroutine(nextSequence());
        }
    }

    private IEnumerator nextSequence () {
        nexting = true;
        // The current text animates out, is replaced after the delay, and then animates back in
        // under the same "new text" transition name.
        Transition.Unpop(this, "new text");

        yield return new WaitForSeconds(showNextTextDelay);

        // If this moves past the last tag, DisplayCurrentMessage and HandleButtonVisibility change
        // nothing.
        currentIndex++;
        DisplayCurrentMessage();
        HandleButtonVisibility();
        
        Transition.Pop(this, "new text");

				SFXManager.PlayRandom(shortClips, 0.20f, 1f, 0.25f, false);
        nexting = false;
    }

    private void DisplayCurrentMessage () {
        // An out-of-range index, which includes any index on an empty queue, leaves the text and
        // the tutorial windows unchanged.
        if (currentIndex < messages.Count) {
            //========================
            // Tutorial Windows
            //========================
            UpdateTutorialWindowsWithTag(messages[currentIndex]);

            textField.Localize(messages[currentIndex]);
        } else {
            return;
        }
    }

    private void HandleButtonVisibility () {
        // With three tags, index 0 shows next and hides accept and cancel, index 1 changes
        // nothing, and index 2 hides next and shows accept, plus cancel for Confirm. With one tag
        // the single-tag branch below shows accept at once. An empty queue shows no button at all.
        if (currentIndex < messages.Count) {
            if (currentIndex < messages.Count - 1) {
                if (currentIndex == 0) { // Not last one, but first message
                    nextButton.gameObject.SetActive(true);
                    Transition.Pop(nextButton);
                    Transition.PopStart(acceptButton);
                    acceptButton.gameObject.SetActive(false);
                    Transition.PopStart(cancelButton);
                    cancelButton.gameObject.SetActive(false);
                }
            } else {
                // With several tags, the next button, shown since index 0, is animated away.
                if (messages.Count > 1) {
                    Transition.Unpop(nextButton);
                    acceptButton.gameObject.SetActive(true);
                    Transition.Pop(acceptButton);

                    if (currentPopupType == PopupType.Confirm) {
                        cancelButton.gameObject.SetActive(true);
                        Transition.Pop(cancelButton);
                    }
                } else {
                    // With a single tag, next was never shown, so it is set straight to hidden; a
                    // plain message also has cancel hidden explicitly.
                    nextButton.gameObject.SetActive(false);
                    Transition.PopStart(nextButton);
                    acceptButton.gameObject.SetActive(true);
                    Transition.Pop(acceptButton);

                    if (currentPopupType == PopupType.Confirm) {
                        cancelButton.gameObject.SetActive(true);
                        Transition.Pop(cancelButton);
                    } else {
                        Transition.PopStart(cancelButton);
                        cancelButton.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    //========================
    // Setter Methods
    //========================
    public void SetOnAcceptListener(Action onAccept) {
        // Replaces any listener set by a Show call; the debug combos in Update set theirs after
        // ShowMessage or ShowConfirm.
        this.onAccept = onAccept;
    }
		
    public void SetOnCancelListener(Action onCancel) {
        this.onCancel = onCancel;
    }
		
		//========================
		// Popup Methods
		//========================
    public void ShowConfirm (
			List<LocalizationTag> messages,
			LocalizationTag accept  = LocalizationTag.NONE, 
			LocalizationTag cancel  = LocalizationTag.NONE, 
			Action onAccept         = null, 
			Action onCancel         = null
		)
		{
        // Passing NONE leaves the queue empty after the reset, so the list alone supplies the
        // tags.
        ShowConfirm(LocalizationTag.NONE, accept, cancel, onAccept, onCancel);
        foreach (LocalizationTag message in messages) {
            AddMessage(message);
        }
    }
		
    public void ShowConfirm (
			LocalizationTag message, 
			LocalizationTag accept  = LocalizationTag.NONE, 
			LocalizationTag cancel  = LocalizationTag.NONE, 
			Action onAccept         = null, 
			Action onCancel         = null
		) 
		{
        // NONE falls back to the default accept and cancel labels.
        acceptButton.Setup(Localization.GetText((accept == LocalizationTag.NONE) ? defaultAcceptButtonText : accept));
        cancelButton.Setup(Localization.GetText((cancel == LocalizationTag.NONE) ? defaultCancelButtonText : cancel));
        this.onAccept = onAccept;
        this.onCancel = onCancel;
        currentPopupType = PopupType.Confirm;

        // Reset
        messages.Clear();
        // The queue and index are reset before the new tag is added, dropping anything left from
        // an earlier popup.
        currentIndex = 0;

        AddMessage(message);
        
        Open();
    }

    public void ShowMessages (List<LocalizationTag> messages, LocalizationTag button = LocalizationTag.NONE, Action onClose = null) {
        // As with the confirm overload, NONE gives an empty queue that the list then fills.
        ShowMessage(LocalizationTag.NONE, button, onClose);
        foreach (LocalizationTag message in messages) {
            AddMessage(message);
        }
    }

    public void ShowMessage (LocalizationTag message, 
    LocalizationTag button = LocalizationTag.NONE, Action onClose = null) {
        // Only onAccept is set here, from onClose; onCancel is left as it was.
        acceptButton.Setup(Localization.GetText((button == LocalizationTag.NONE) ? defaultAcceptButtonText : button));
        onAccept = onClose;
        // Cancel is hidden at once, and HandleButtonVisibility keeps it hidden for Message popups.
        cancelButton.gameObject.SetActive(false);
        currentPopupType = PopupType.Message;
        
        // Reset
        messages.Clear();
        currentIndex = 0;
        
        AddMessage(message);

        Open();
    }

    public void AddMessage (LocalizationTag text) {
        // NONE is skipped, which lets the list overloads start from an empty queue.
        if (text != LocalizationTag.NONE) messages.Add(text);
    }

}
