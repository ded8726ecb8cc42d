/*
 * Drives the licence screen: an activation form, a "connecting" balloon, or a card showing the
 * current licence. It registers with LicenceManager as a listener. Button handlers ask
 * LicenceManager to check or deactivate the licence, and LicenceManager answers through
 * OnLicenceResponseRetrieved or OnLicenceServerConnectionFailed. Those callbacks store the
 * response and redraw only while the screen is open. Each redraw chooses a LicenceDisplay in
 * GetDeterminedDisplay, and HandleDisplay pops or unpops each UI piece. The isDisplaying* flags
 * let HandleDisplay animate only the pieces whose visibility changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LicenceCards : SingletonBehaviour<LicenceCards>, LicenceManager.Listener
{
    public enum LicenceDisplay
    {
        Closed,
        ActivationForm,
        Connecting,
        LicenceCard
    }

    private static int licenceCardsBootups = 0;

    [Header("Core")]
    public GameObject activationBase;
    public GameObject licenceBase;
    public GameObject thinkBalloonBase;

    [Header("Activation References")]
    public GameObject activationCard;
    public InputField activationNameField;
    public InputField activationKeyField;
    public BalloonButton activationButton;

    [Header("Licence card References")]
    public GameObject licenceCard;
    public InformationField deviceNameField;
    public InformationField licensedToField;
    public InformationField validUntilField;
    public InformationField offlinePlayField;
    public GameObject invalidIndicator;
    public BalloonButton deactivateButton;
    public BalloonButton reactivateButton;
    public BalloonButton reconnectButton;
    public BalloonButton closeButton;

    [Header("Balloon References")]
    public Text thinkBalloonText;

    /// <summary>
    /// The isDisplaying* flags record which pieces are currently popped. HandleDisplay compares
    /// against them so that Pop and Unpop run only on a change, which means they must stay in step
    /// with what is on screen.
    /// </summary>
    [Header("Display State")]
    [ReadOnly]
    public LicenceDisplay currentDisplay = LicenceDisplay.Closed;
    [ReadOnly]
    public float thinkBalloonTimeRemaining;
    [ReadOnly]
    public bool isDisplayingBalloon;
    [ReadOnly]
    public bool isDisplayingCloseButton;
    [ReadOnly]
    public bool isDisplayingReconnectButton;
    [ReadOnly]
    public bool isDisplayingActivateButton;
    [ReadOnly]
    public bool isDisplayingReactivateButton;
    [ReadOnly]
    public bool isDisplayingDeactivateButton;
    [ReadOnly]
    public bool isDisplayingActivationCard;
    [ReadOnly]
    public bool isDisplayingLicenceCard;

    [Header("Licence State")]
    public LicenceCertificate licence;
    /// <summary>
    /// Holds the last server outcome until the next one arrives. It is not cleared on Close, so
    /// reopening shows the same balloon message again.
    /// </summary>
    public LicenceActivationResponse activationResponse = LicenceActivationResponse.None;

    /// <summary>
    /// OPrefs keys written just before a licence save: whether the game was offline (1) or online
    /// (0), and the seconds since the level loaded.
    /// </summary>
    private const string OFFLINE_PLAY_KEY = "__offline_play__";
    private const string PLAY_TIME_KEY = "__offline_play_start__";

    protected override void OnDestroying()
    {
        // Unregisters so that LicenceManager stops calling back into this destroyed object.
        LicenceManager.RemoveListener(this);
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnInitialize()
    {
        // Registers first, so that licence callbacks can reach this object from here on.
        LicenceManager.AddListener(this);

        deviceNameField.SetTitle(Localization.GetText(LocalizationTag.LICENCE_DEVICE_NAME));
        licensedToField.SetTitle(Localization.GetText(LocalizationTag.LICENCE_LICENSED_TO));
        validUntilField.SetTitle(Localization.GetText(LocalizationTag.LICENCE_VALID_UNTIL));
        offlinePlayField.SetTitle(Localization.GetText(LocalizationTag.LICENCE_OFFLINE_TIME_REMAINING));

        Transition.Activate(activationBase);
        Transition.PopStart(activationCard);
        Transition.PopStart(activationButton);

        Transition.Activate(licenceBase);
        Transition.PopStart(licenceCard);
        Transition.PopStart(closeButton);
        Transition.PopStart(reconnectButton);
        Transition.PopStart(reactivateButton);
        Transition.PopStart(deactivateButton);

        Transition.PopStart(thinkBalloonBase);
        Transition.Deactivate(invalidIndicator);

        // Cleared to match the start state set above, so the first HandleDisplay pops every piece
        // its display needs.
        isDisplayingBalloon = false;
        isDisplayingCloseButton = false;
        isDisplayingReconnectButton = false;
        isDisplayingActivateButton = false;
        isDisplayingReactivateButton = false;
        isDisplayingDeactivateButton = false;
        isDisplayingActivationCard = false;
        isDisplayingLicenceCard = false;
    }

    public void CheckLicence()
    {
        // Starts a server check and redraws only if the screen is already open; while
        // LicenceManager reports connecting, the redraw shows the Connecting balloon.
        LicenceManager.Get().CheckLicenceWithServer(licence);
        SetRedeterminedDisplay(true);
    }

    public void DeactivateLicence()
    {
        LicenceManager.Get().DeactivateLicence(licence);
        SetRedeterminedDisplay(false);
    }

    /// <summary>
    /// Refuses access while a connection is in progress or before any connection was tried.
    /// Otherwise it refreshes the licence's state and uses the online or the offline grant,
    /// depending on whether LicenceManager is online.
    /// </summary>
    public bool IsAccessGranted()
    {
        if (LicenceManager.Get().IsConnecting() || !LicenceManager.Get().WasAnyConnectionInitiated())
        {
            return false;
        }

        licence.CheckLicence();
        return LicenceManager.Get().IsOnline() ? licence.isOnlineAccessGranted : licence.isOfflineAccessGranted;
    }

    public void Open()
    {   
        SetRedeterminedDisplay();
    }

    /// <summary>
    /// Connecting takes priority. Otherwise an activated licence shows its card and any other shows
    /// the activation form. Closed is never returned; only Close sets it.
    /// </summary>
    LicenceDisplay GetDeterminedDisplay()
    {
        if (LicenceManager.Get().IsConnecting())
        {
            return LicenceDisplay.Connecting;
        }
        else
        {
            return licence.wasActivated ? LicenceDisplay.LicenceCard : LicenceDisplay.ActivationForm;
        }
    }

    /// <summary>
    /// Server callbacks pass true so that a reply does not open a closed screen. Open passes false
    /// to force a redraw.
    /// </summary>
    void SetRedeterminedDisplay(bool stayClosedIfClosed = false)
    {
        Debug.Log("Redetermining display wtih stayClosedIfClosed = " + stayClosedIfClosed);

        if (stayClosedIfClosed)
        {
            if (currentDisplay == LicenceDisplay.Closed)
            {
                return;
            }
        }

        currentDisplay = GetDeterminedDisplay();
        HandleDisplay();
    }

    void HandleDisplay()
    {
        Debug.Log("Handling display");

        // The three bases are activated on every call, including when closing; visibility is then
        // controlled only through Pop and Unpop.
        Transition.Activate(licenceBase);
        Transition.Activate(activationBase);
        Transition.Activate(thinkBalloonBase);

        // Closing hides the balloon and clears the typed name and key.
        if (currentDisplay == LicenceDisplay.Closed)
        {
            thinkBalloonTimeRemaining = 0f;

            if (isDisplayingBalloon)
            {
                Transition.Unpop(thinkBalloonBase);
            }

            isDisplayingBalloon = false;

            activationKeyField.text = string.Empty;
            activationNameField.text = string.Empty;
        }
        else
        {
            // The balloon text comes from the last server response; the Connecting and LicenceCard
            // branches below may overwrite it.
            if (activationResponse != LicenceActivationResponse.None)
            {
                if (!isDisplayingBalloon)
                {
                    Transition.Pop(thinkBalloonBase);
                    
                }
                isDisplayingBalloon = true;

                switch (activationResponse)
                {
                    case LicenceActivationResponse.ConnectionFailed:
                        thinkBalloonText.Localize(LocalizationTag.LICENCE_MESSAGE_CANT_CONNECT);
                        break;
                    case LicenceActivationResponse.Activated:
                        thinkBalloonText.Localize(LocalizationTag.LICENCE_MESSAGE_ACTIVATED);
                        break;
                    case LicenceActivationResponse.Deactivated:
                        thinkBalloonText.Localize(LocalizationTag.LICENCE_MESSAGE_DEACTIVATED);
                        break;
                    case LicenceActivationResponse.InvalidKey:
                        thinkBalloonText.Localize(LocalizationTag.LICENCE_MESSAGE_INVALID_KEY);
                        break;
                    case LicenceActivationResponse.TooManyActivations:
                        thinkBalloonText.Localize(LocalizationTag.LICENCE_MESSAGE_TOO_MANY_ACTIVATIONS);
                        break;
                    case LicenceActivationResponse.LicenceExpired:
                        thinkBalloonText.Localize(LocalizationTag.LICENCE_MESSAGE_EXPIRED);
                        break;
                }
            }
        }

        // The activation button and card are visible only in ActivationForm and are unpopped in
        // every other display.
        if (currentDisplay == LicenceDisplay.ActivationForm)
        {
            if (!isDisplayingActivateButton)
            {
                Transition.Pop(activationButton);
            }

            if (!isDisplayingActivationCard)
            {
                Transition.Pop(activationCard);
            }

            isDisplayingActivateButton = true;
            isDisplayingActivationCard = true;
        }
        else
        {
            if (isDisplayingActivateButton)
            {
                Transition.Unpop(activationButton);
            }

            if (isDisplayingActivationCard)
            {
                Transition.Unpop(activationCard);
            }

            isDisplayingActivateButton = false;
            isDisplayingActivationCard = false;
        }

        if (currentDisplay == LicenceDisplay.Connecting)
        {
            // Connecting sets the balloon timer to 100000 and replaces any response message with
            // the connecting text.
            thinkBalloonTimeRemaining = 100000f;

            if (!isDisplayingBalloon)
            {
                Transition.Pop(thinkBalloonBase);
                
            }
            isDisplayingBalloon = true;
            thinkBalloonText.Localize(LocalizationTag.LICENCE_MESSAGE_CONNECTING);
        }

        if (currentDisplay == LicenceDisplay.LicenceCard)
        {
            if (!isDisplayingLicenceCard)
            {
                Transition.Pop(licenceCard);
            }

            if (!isDisplayingDeactivateButton)
            {
                Transition.Pop(deactivateButton);
            }

            isDisplayingLicenceCard = true;
            isDisplayingDeactivateButton = true;

            deviceNameField.SetContent(licence.deviceName);
            licensedToField.SetContent(licence.licensedTo);
            validUntilField.SetContent(licence.validUntil.ToShortDateString());
            
            // offlineRemaining is in seconds: exactly -1 means unlimited, exactly 0 means none,
            // and more than 1,209,600 s (14 days) shows the "long" text. Anything else is shown in
            // minutes: 3,601 s gives 60.02 before ceil.
            if (licence.offlineRemaining == -1f)
            {
                offlinePlayField.SetContent(Localization.GetText(LocalizationTag.LICENCE_OFFLINE_INFINITE));
            }
            else if (licence.offlineRemaining == 0f)
            {
                offlinePlayField.SetContent(Localization.GetText(LocalizationTag.LICENCE_OFFLINE_NONE));
            }
            else if (licence.offlineRemaining > 60f * 60f * 24f * 14f)
            {
                offlinePlayField.SetContent(Localization.GetText(LocalizationTag.LICENCE_OFFLINE_LONG));
            }
            else
            {
                offlinePlayField.SetContent(Localization.GetValue(LocalizationUnit.MINUTES, (licence.offlineRemaining / 60f).ceil(), 0));
            }
            
            // The reconnect button is offered only while LicenceManager is offline.
            if (!LicenceManager.Get().IsOnline())
            {
                if (!isDisplayingReconnectButton)
                {
                    Transition.Pop(reconnectButton);
                }

                isDisplayingReconnectButton = true;
            }
            else
            {
                if (isDisplayingReconnectButton)
                {
                    Transition.Unpop(reconnectButton);
                }

                isDisplayingReconnectButton = false;
            }

            // The reactivate button appears only when neither online nor offline access is
            // granted.
            if (!licence.isOnlineAccessGranted && !licence.isOfflineAccessGranted)
            {
                if (!isDisplayingReactivateButton)
                {
                    Transition.Pop(reactivateButton);
                }

                isDisplayingReactivateButton = true;
            }
            else
            {
                if (isDisplayingReactivateButton)
                {
                    Transition.Unpop(reactivateButton);
                }

                isDisplayingReactivateButton = false;
            }

            // This check and the block below need different responses, so at most one of them sets
            // the balloon text. Within the block below, the first matching condition wins:
            // tampered, then different device, then invalid time, then expired.
            if (licence.isConnectionRequired && activationResponse == LicenceActivationResponse.ConnectionFailed)
            {
                ShowBalloon(LocalizationTag.LICENCE_MESSAGE_CONNECTION_REQUIRED);
            }
            if (activationResponse == LicenceActivationResponse.None || activationResponse == LicenceActivationResponse.Activated)
            {
                if (licence.isTampered)
                {
                    ShowBalloon(LocalizationTag.LICENCE_MESSAGE_TAMPERED_LICENCE);
                }
                else if (!licence.isSameDevice)
                {
                    ShowBalloon(LocalizationTag.LICENCE_MESSAGE_DIFFERENT_DEVICE);
                }
                else if (!licence.isTimeValid)
                {
                    ShowBalloon(LocalizationTag.LICENCE_MESSAGE_INVALID_TIME);
                }
                else if (licence.isExpired)
                {
                    ShowBalloon(LocalizationTag.LICENCE_MESSAGE_EXPIRED);
                }
            }

            // && binds tighter than ||, so an offline grant is enough on its own, while an online
            // grant counts only while online.
            if (licence.isOfflineAccessGranted || licence.isOnlineAccessGranted && LicenceManager.Get().IsOnline())
            {
                Transition.Deactivate(invalidIndicator);

                if (!isDisplayingCloseButton)
                {
                    Transition.Pop(closeButton);
                }

                isDisplayingCloseButton = true;
            }
            else
            {
                // Without access the invalid indicator is shown.
                Transition.Activate(invalidIndicator);
            }
        }
        else
        {
            // Leaving the card display unpops every card piece that is showing and clears its
            // flag.
            if (isDisplayingLicenceCard)
            {
                Transition.Unpop(licenceCard);
            }

            if (isDisplayingDeactivateButton)
            {
                Transition.Unpop(deactivateButton);
            }

            if (isDisplayingReactivateButton)
            {
                Transition.Unpop(reactivateButton);
            }

            if (isDisplayingReconnectButton)
            {
                Transition.Unpop(reconnectButton);
            }

            if (isDisplayingCloseButton)
            {
                Transition.Unpop(closeButton);
            }

            isDisplayingLicenceCard = false;
            isDisplayingReconnectButton = false;
            isDisplayingReactivateButton = false;
            isDisplayingDeactivateButton = false;
            isDisplayingCloseButton = false;
        }
    }

    /// <summary>
    /// Pops the balloon only if it is hidden, then sets its text; HandleDisplay's card checks use
    /// it for their warnings.
    /// </summary>
    void ShowBalloon(LocalizationTag text)
    {
        if (!isDisplayingBalloon)
        {
            Transition.Pop(thinkBalloonBase);
            
        }

        isDisplayingBalloon = true;
        thinkBalloonText.Localize(text);
    }

    /// <summary>
    /// Forces Closed whatever the current display is, then runs the closing branch of
    /// HandleDisplay.
    /// </summary>
    public void Close()
    {
        currentDisplay = LicenceDisplay.Closed;
        HandleDisplay();
    }

    void Update()
    {
    }

    /// <summary>
    /// A licence that was activated before is checked with the server at once; since the screen
    /// starts Closed, no redraw happens yet.
    /// </summary>
    public void OnLicenceLoaded(LicenceCertificate licence)
    {
        this.licence = licence;

        if (licence.wasActivated)
        {
            CheckLicence();
        }
    }

    public void DoBeforeLicenceSave(LicenceCertificate licence)
    {
        OPrefs.SetInt(OFFLINE_PLAY_KEY, LicenceManager.Get().IsOnline() ? 0 : 1);
        OPrefs.SetFloat(PLAY_TIME_KEY, Time.timeSinceLevelLoad);
    }

    /// <summary>
    /// An Activated reply that grants access skips the redraw and continues straight on.
    /// IsAccessGranted is false while still connecting, so that case redraws instead.
    /// </summary>
    public void OnLicenceResponseRetrieved(LicenceCertificate licence, LicenceActivationResponse response)
    {
        activationResponse = response;

        if (IsAccessGranted() && response == LicenceActivationResponse.Activated)
        {
            OnContinuePressed();
        }
        else
        {
            SetRedeterminedDisplay(true);
        }
    }

    public void OnLicenceServerConnectionFailed()
    {
        activationResponse = LicenceActivationResponse.ConnectionFailed;

        SetRedeterminedDisplay(true);
    }

    /// <summary>
    /// Clears the previous licence state before storing the typed name and key, then asks the
    /// server to check them.
    /// </summary>
    public void OnActivatePressed()
    {
        licence.Reset();
        licence.SetNameKeyPair(activationNameField.text, activationKeyField.text);

        CheckLicence();
    }

    public void OnReactivatePressed()
    {
        CheckLicence();
    }

    public void OnConnectPressed()
    {
        CheckLicence();
    }

    public void OnDeactivatePressed()
    {
        DeactivateLicence();
    }

    /// <summary>
    /// Closes the licence cards only once ScenarioSelectorUI reports that it has started.
    /// </summary>
    public void OnContinuePressed()
    {
        if (ScenarioSelectorUI.Get().started)
        {
            ScenarioSelectorUI.Get().CloseLicenceCards();
        }
    }
}
