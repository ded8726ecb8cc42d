/*
 * Drives the desk phone: it opens and closes it with transitions, switches between the contract,
 * call, inbox and message panels, and lights the notification LED from InboxUI. It also places
 * pooled windows that follow contract banners on the play field. Open and Close are guarded by
 * isOpened, so repeated calls do nothing, and they toggle the canvas groups' interaction together
 * with the transitions. While the phone is already open, GoForward or GoBack only record
 * nextScreen and start a "screen" transition; SwitchScreen then makes that screen current. Opening
 * from closed sets the screen directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that handles the Phone
/// </summary>
public class PhoneUI : SingletonBehaviour<PhoneUI> {

    [ReadOnly] public bool isOpened;

    //========================
    // Type Definitions
    //========================
    public enum Screen {
        Contract,
        Call,
        Inbox,
        Message,
        /// <summary>
        /// None makes SetScreen deactivate all four panels.
        /// </summary>
        None
    }
        
    //========================
    // References
    //========================
    [Header("References")]
    public ContractInquiryUI            contractUI;
    public CallProviderUI               callUI;
    public InboxUI                      inboxUI;
    public InboxMessageUI               messageUI;
    public AlphaLooper                  notificationLED;
    public GameObject                   closeButton;

    public CanvasGroup[]                canvasGroups;
    public GameObject                   phoneOnDesk;

    [Space(20)]
    public Transform                    contractWindowContainer;
    public Follow                       contractWindowPrefab;

    [Space(20)]
    public GameSimulation                       simulation;

    //========================
    // State
    //========================
    [Header("State")]
    public Screen                           currentScreen = Screen.None;
    /// <summary>
    /// Holds the target of a pending GoForward or GoBack until SwitchScreen applies it and resets
    /// it to None.
    /// </summary>
    public Screen                           nextScreen = Screen.None;

    private ContractState                   activeContract;
    private List<Follow>                    activeWindows = new List<Follow>();

    //========================
    // MonoBehaviour Methods
    //========================
    protected override void OnDestroying () {
    }

    protected override void OnEnabling () {
    }

    /// <summary>
    /// Leaves the phone closed: the GameObject is forced active, the phone and close button start
    /// in their popped-start state, the canvas groups take no input, and the state fields are
    /// reset.
    /// </summary>
    protected override void OnInitialize () {
        // Always active
        gameObject.SetActive(true);
        
        // Instant close
        Transition.PopStart(this, "phone");
        Transition.PopStart(closeButton, "");

        // Setup
        foreach (CanvasGroup canvasGroup in canvasGroups) {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
        
        // Clear
        Clear();
    }

    //========================
    // Getter Methods
    //========================

    public void HandleNotificationLED () {
        // The LED blinks while at least one inbox entry is unread; an empty inbox stops it.
        if (SingletonBehaviour<InboxUI>.Get().HasUnreadMessage()) {
            notificationLED.Play();
        } else {
            notificationLED.Stop();
        }
    }

    //========================
    // Setter Methods
    //========================

    private void Clear () {
        // Resets state only; Close and OnInitialize handle the panels and transitions around this
        // call.
        activeContract = null;
        currentScreen = Screen.None;
        nextScreen = Screen.None;

        isOpened = false;
    }

    /// <summary>
    /// Only interactable changes here. blocksRaycasts keeps its value, so the phone still catches
    /// clicks while its controls ignore them.
    /// </summary>
    public void DisableClosing () {
        foreach (CanvasGroup canvasGroup in canvasGroups) {
            canvasGroup.interactable = false;
        }
    }

    public void EnableClosing () {
        foreach (CanvasGroup canvasGroup in canvasGroups) {
            canvasGroup.interactable = true;
        }
    }

    public void Close () {
        if (!isOpened) return;

        // State is reset before the transitions start, so isOpened is already false for anything
        // reacting to them.
        Clear();

        // Transition
        Transition.Unpop(this, "phone");
        Transition.Unpop(phoneOnDesk);
        Transition.Unpop(closeButton);

        foreach (CanvasGroup canvasGroup in canvasGroups) {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        HideContractWindows();

        HandleNotificationLED();

        SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step13_StartPractise);
        SingletonBehaviour<WatchesUI>.Get().Close();

        //========================
        // Logged Event
        //========================
        SingletonBehaviour<LoggedEvents>.Get().AddEvent(new PlayerAction_PhoneClosed());
    }

    private void Open () {
        if (isOpened) return;

        isOpened = true;

        // Transition
        Transition.Pop(this, "phone");
        Transition.Pop(phoneOnDesk);
        Transition.Pop(closeButton);

        foreach (CanvasGroup canvasGroup in canvasGroups) {
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        HandleNotificationLED();

        // Play Workload (if idle for a while)
        SingletonBehaviour<WatchesUI>.Get().StartWorkload(ProductType.None);

        //========================
        // Logged Event
        //========================
        SingletonBehaviour<LoggedEvents>.Get().AddEvent(new PlayerAction_PhoneOpened());
    }

    public void OpenCall () {
        // When the phone is open, the change is animated through GoForward. When it is closed,
        // Open runs and the call screen is set directly without the screen transition.
        if (isOpened) {
            GoForward(Screen.Call);
        } else {
            Open();
            SetScreen(Screen.Call);
        }
    }

    public void OpenContractInquiry (ContractState contract) {
        // Open returns early if the phone is already open, so in both cases the contract screen is
        // set directly with no screen transition.
        Open();
        contractUI.Setup(contract);
        activeContract = contract;
        SetScreen(Screen.Contract);
				
		// The single contract is wrapped in a list so ShowContractWindows can take it.
		var contracts = new List<ContractState>();
		contracts.Add(contract);
        ShowContractWindows(contracts);
    }

    public void OpenInbox () {
        Open();
        SetScreen(Screen.Inbox);
    }

    public void OpenMessage (StatusUpdateState statusUpdate) {
        // The message panel is filled right away, while the switch to it waits for SwitchScreen.
        GoForward(Screen.Message);
        messageUI.Setup(statusUpdate);
    }
	
	public void OpenMessage(CEOMessageState ceoMessage) {
		GoForward(Screen.Message);
		messageUI.Setup(ceoMessage);
	}

    public void GoBack (Screen nextScreen) {
        this.nextScreen = nextScreen;
        // Contract windows are hidden on every screen change, back or forward.
        Transition.Unpop(this, "screen");
        HideContractWindows();
    }

    public void GoForward (Screen nextScreen) {
        this.nextScreen = nextScreen;
        Transition.Pop(this, "screen");
        HideContractWindows();
    }

    private void SetScreen (Screen screen) {
        currentScreen = screen;

        // Only the panel that matches screen stays active; the rest are turned off.
        contractUI.gameObject.SetActive(screen == Screen.Contract);
        callUI.gameObject.SetActive(screen == Screen.Call);
        inboxUI.gameObject.SetActive(screen == Screen.Inbox);
        messageUI.gameObject.SetActive(screen == Screen.Message);
    }

    public void SwitchScreen () {
        SetScreen(nextScreen);
        nextScreen = Screen.None;
    }
		
    public void ShowContractWindows (IEnumerable<ContractState> contracts) {
        // A null sequence is logged and ignored rather than iterated.
        if (contracts == null) {
            Debug.Log(contracts);
            return;
        }

        foreach (ContractState contract in contracts) {
            ContractBanner banner = SingletonBehaviour<PlayFieldUI>.Get().GetContractBanner(contract);

            // A contract with no banner on the play field gets no window. Every other contract
            // gets a pooled Follow under contractWindowContainer that tracks its banner's beacon.
            if (banner != null) {
                Follow follow = Pool.get<Follow>(contractWindowContainer, contractWindowPrefab);
                follow.toFollow = SingletonBehaviour<PlayFieldUI>.Get().GetContractBanner(contract).beacon;
                activeWindows.Add(follow);
            }
        }
    }
		
    public void HideContractWindows () {
        // Each window starts its "window" unpop transition and is then dropped from the list, so
        // the next Show starts from an empty list.
        foreach (Follow window in activeWindows) {
            Transition.Unpop(window, "window");
        }

        activeWindows.Clear();
    }
}
