/*
 * Runs a phone call to a provider as a timed coroutine that shows connecting dots, a sped-up call
 * clock and the provider's answer. Each public Call method opens the phone, fills the provider
 * header and assigns a lambda to queuedCallAction. Assigning the lambda starts callSequence at
 * once if the object is active; otherwise OnEnable starts it. The lambda runs only when the call
 * passes resultAtPercent of its length, so its game effects happen at that moment. A HangUp before
 * that point stops the coroutine, so those effects never happen. PhoneUI closing is disabled for
 * the call and is enabled again once the result shows or the user hangs up.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CallProviderUI : SingletonBehaviour<CallProviderUI>
{
    #pragma warning disable 0649
    [Header("References")]
    public Image providerLogo;
    public Text providerName;
    public GameObject responseFrame;
    public Text responseField;
    public Text connectionField;
    public Text hangupButtonField;
    public CanvasGroup hangupButton;
    #pragma warning restore 0649

    [Header("Settings")]
    public float connectTimeMean = 2f;
    public float connectTimeSTD = 0.5f;
    public float callTimeMean = 10f;
    public float callTimeSTD = 2f;
    public float disconnectTimeMean = 2f;
    public float disconnectTimeSTD = 0.5f;
    /// <summary>
    /// Call-clock seconds shown per real second; with 4, ten real seconds read as 00:40.
    /// </summary>
    public float callsecondsPerSecond = 4;
    /// <summary>
    /// Fraction of callTime after which the result appears; with callTime 10 and 0.65, the answer
    /// shows once 6.5 real seconds have passed.
    /// </summary>
    public float resultAtPercent = 0.65f;

    [Space(20)]
    public GameState gameState;

    protected override void OnDestroying() { }

    protected override void OnEnabling() { }

    protected override void OnInitialize() { }

    private Func<CallResult> _queuedCallAction;
    /// <summary>
    /// The setter restarts the call: StopAllCoroutines cancels any call or hang-up sequence still
    /// running, so only the newest call plays. The stored action is kept after it runs, so a later
    /// OnEnable starts it again.
    /// </summary>
    private Func<CallResult> queuedCallAction
    {
        set
        {
            _queuedCallAction = value;
            if (gameObject.activeInHierarchy)
            {
                //immediately call the function, if the gameobject is active in the scene
                StopAllCoroutines();
                StartCoroutine(callSequence(value));
            }
        }
        get
        {
            return _queuedCallAction;
        }
    }
    void OnEnable()
    {
        //if the phone is instantiated in this code pass, the object disabled by default will call this enable function first and only then have its awake called, and more specifically its gameState field assigned. The value of the field is not accessible here.
        if(queuedCallAction != null)
        {
            // The queued action itself only runs after the connect waits, by which time Awake has
            // set gameState.
            StopAllCoroutines();
            StartCoroutine(callSequence(queuedCallAction));
        }
    }

    /// <summary>
    /// One-shot listener: it is cleared after it fires, so it runs for at most one result. If the
    /// user hangs up before the result, it stays set and fires on the next call that reaches its
    /// result, unless it is replaced first.
    /// </summary>
    Action onCallEndedWithResult;
    private void InvokeOnCallEndedWithResult()
    {
        if (onCallEndedWithResult != null)
        {
            onCallEndedWithResult.Invoke();
            onCallEndedWithResult = null;
        }
    }

    void Awake()
    {
        this.gameState = this.gameState.FindObjectIfNull();

        hangupButtonField.text = Localization.GetText(LocalizationTag.PHONE_CALL_HANG_UP).ToLower();
    }

    void Setup(ContractState contractState, Provider provider)
    {
        providerLogo.sprite = IconManager.GetProviderLogo(provider.iconIDEnum);
        providerName.text = provider.name.ToUpper();

        // Hides the previous call's answer; callSequence shows the frame again only when the new
        // result is ready.
        responseFrame.SetActive(false);
    }

    public void CallForProviderEmissions(ContractState contractState, ProviderState providerState)
    {
        SingletonBehaviour<PhoneUI>.Get().OpenCall();
        Setup(contractState, providerState.Provider);

        // Learning the emissions happens inside the lambda, so it takes effect only if the call
        // reaches its result.
        queuedCallAction = () =>
        {
            providerState.MarkEmissionsLearned();
            return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_PROVDER_INFORMATION_EMISSIONS));
        };
    }

    public void SetOnCallEndedWithResultListener(Action onCallEndedWithResult)
    {
        this.onCallEndedWithResult = onCallEndedWithResult;
    }

    public void CallForProviderPrices(ContractState contractState, ProviderState providerState)
    {
        SingletonBehaviour<PhoneUI>.Get().OpenCall();
        Setup(contractState, providerState.Provider);

        queuedCallAction = () =>
        {
            providerState.MarkPricingLearned();
            return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_PROVDER_INFORMATION_PRICES));
        };
    }

    public void CallForShipmentInformation(ContractState contractState)
    {
        SingletonBehaviour<PhoneUI>.Get().OpenCall();
        Setup(contractState, contractState.Provider);

        queuedCallAction = () =>
        {
            bool updated = gameState.RequestUpdateFromProvider(contractState, contractState.ProviderState);
            if (updated)
            {
                // In the tutorial the step is advanced and no follow-up is attached, so the phone
                // closes after the disconnect.
                if (SingletonBehaviour<TutorialManager>.Get().isTutorial)
                {
                    SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step12_StatusUpdateRequest);
                    return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_INFORMATION_SENT));
                }
                // The follow-up runs after the disconnect and opens the newest inbox message for
                // this contract, returning true so the phone stays on it; with no message it
                // returns false and the phone closes.
                return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_INFORMATION_SENT), () =>
                {
                    InboxMessage latestMessage = SingletonBehaviour<InboxUI>.Get().GetLatestInboxMessage(contractState);
                    if (latestMessage != null)
                    {
                        latestMessage.OpenMessage();
                        return true;
                    }
                    return false;
                });
            }
            else
            {
                return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_INFORMATION_NONE));
            }
        };
    }

    public void CallToConfirmContract(ContractState contractState)
    {
        SingletonBehaviour<PhoneUI>.Get().OpenCall();
        Setup(contractState, contractState.Provider);

        queuedCallAction = () =>
        {
            // Only Accepted confirms the contract; overlap and disconnect only report the reason,
            // and any other value shows the ERROR_IMPOSSIBLE text.
            AcceptContractResult result = contractState.OrderState.AcceptsNewContract(contractState);
            switch (result)
            {
                case (AcceptContractResult.Accepted):
                    GameInput.ConfirmContract(contractState);
                    return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_ACCEPTED));
                case (AcceptContractResult.RouteOverlap):
                    return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_OVERLAP));
                case (AcceptContractResult.RouteDisconnect):
                    return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_DISCONNECT));
                default:
                    return new CallResult(Localization.GetText(LocalizationTag.ERROR_IMPOSSIBLE));
            }
        };
    }

    public void CallForContractPause(ContractState contractState)
    {
        SingletonBehaviour<PhoneUI>.Get().OpenCall();
        Setup(contractState, contractState.Provider);

        queuedCallAction = () =>
        {
            // During the tutorial the call still plays but changes nothing and only reports the
            // block.
            if (SingletonBehaviour<TutorialManager>.Get().isTutorial)
            {
                return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_BLOCK_BY_TUTORIAL));
            }

            // Any status other than Active takes the resume path, which first runs the same
            // acceptance check as a new contract, so a resume can fail on route overlap or
            // disconnect.
            if (contractState.Status != ContractStatus.Active)
            {
                AcceptContractResult result = contractState.OrderState.AcceptsNewContract(contractState);
                switch (result)
                {
                    case (AcceptContractResult.Accepted):
                        contractState.ResumeContract();
                        return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_UNPAUSED));
                    case (AcceptContractResult.RouteOverlap):
                        return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_OVERLAP));
                    case (AcceptContractResult.RouteDisconnect):
                        return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_DISCONNECT));
                    default:
                        return new CallResult(Localization.GetText(LocalizationTag.ERROR_IMPOSSIBLE));
                }
            }
            else
            {
                contractState.PauseContract();
                return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_PAUSED));
            }                
        };
    }

    public void CallForContractCancel(ContractState contractState)
    {
        SingletonBehaviour<PhoneUI>.Get().OpenCall();
        Setup(contractState, contractState.Provider);

        queuedCallAction = () =>
        {
            if (SingletonBehaviour<TutorialManager>.Get().isTutorial)
            {
                return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_BLOCK_BY_TUTORIAL));
            }

            contractState.StopContract();
            return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_CANCEL));
        };
    }

    public void CallForContractAdjust(ContractState contractState)
    {
        SingletonBehaviour<PhoneUI>.Get().OpenCall();
        Setup(contractState, contractState.Provider);

        queuedCallAction = () =>
        {
            if (SingletonBehaviour<TutorialManager>.Get().isTutorial)
            {
                return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_BLOCK_BY_TUTORIAL));
            }

            // Contract adjusting starts in SigningUI when the result shows, while the call clock
            // is still running.
            SingletonBehaviour<SigningUI>.Get().StartContractAdjusting(contractState);
            return new CallResult(Localization.GetText(LocalizationTag.PHONE_CALL_CONTRACT_ADJUST));
        };
    }

    /// <summary>
    /// Answer of a call: the text for the response field plus an optional follow-up that runs after
    /// the disconnect and keeps the phone open by returning true.
    /// </summary>
    private class CallResult
    {
        public string responseText;
        public Func<bool> onResultMethodAndKeepPhoneOpened;
        public CallResult(string responseText)
        {
            this.responseText = responseText;
            this.onResultMethodAndKeepPhoneOpened = null;
        }

        public CallResult(string responseText, Func<bool> afterResponse)
        {
            this.responseText = responseText;
            this.onResultMethodAndKeepPhoneOpened = afterResponse;
        }

        public bool hasOnResultMethod()
        {
            return onResultMethodAndKeepPhoneOpened != null;
        }
    }

    IEnumerator callSequence(Func<CallResult> onResult)
    {
        SingletonBehaviour<PhoneUI>.Get().DisableClosing();

        //setup hangup button
        hangupButton.alpha = 1f;
        hangupButton.interactable = true;

        // Example: a value of 1.5 gives three waits of 0.5 seconds, one for each dot stage.
        float connectingTime = Randomg.Symmetrical(connectTimeMean, connectTimeSTD) / 3f;

        connectionField.text = Localization.GetText(LocalizationTag.PHONE_CALL_CONNECTING).ToUpper();
        yield return new WaitForSeconds(connectingTime);

        connectionField.text = Localization.GetText(LocalizationTag.PHONE_CALL_CONNECTING).ToUpper() + ".";
        yield return new WaitForSeconds(connectingTime);

        connectionField.text = Localization.GetText(LocalizationTag.PHONE_CALL_CONNECTING).ToUpper() + "..";
        yield return new WaitForSeconds(connectingTime);

        bool showedResult = false;
        float callTime = Randomg.Symmetrical(callTimeMean, callTimeSTD);
        float resultTime = callTime * resultAtPercent;

        float realTime = 0f;
        CallResult result = null;
        while (realTime < callTime)
        {
            realTime += Time.deltaTime;

            // Example: realTime 20 with callsecondsPerSecond 4 gives 80 call seconds, so minutes
            // is 1 and seconds is 20, shown as 01:20.
            float minutes = (realTime * callsecondsPerSecond / 60).floor();
            float seconds = (realTime * callsecondsPerSecond - minutes * 60);
            connectionField.text = Localization.GetText(LocalizationTag.PHONE_CALL_CALLING).ToUpper() + " " + minutes.ToString("00") + ":" + seconds.ToString("00");

            // The result runs once. Hang-up is disabled from here, so the call always runs on to
            // its disconnect. Closing is enabled right away unless a follow-up is pending, which
            // keeps closing blocked until after the disconnect.
            if (!showedResult && realTime > resultTime)
            {
                showedResult = true;
                
                hangupButton.alpha = 0.3f;
                hangupButton.interactable = false;
                responseFrame.SetActive(true);
                result = onResult.Invoke();
                responseField.text = result.responseText;

                if (!result.hasOnResultMethod())
                {
                    SingletonBehaviour<PhoneUI>.Get().EnableClosing();
                }

                InvokeOnCallEndedWithResult();
            }

            yield return null;
        }

        connectionField.text = Localization.GetText(LocalizationTag.PHONE_CALL_DISCONNECTED).ToUpper();
        yield return new WaitForSeconds(Randomg.Symmetrical(disconnectTimeMean, disconnectTimeSTD));

        // result stays null if the loop ends before realTime passes resultTime, for example when
        // callTime is not positive; then no action runs and the phone just closes.
        if (result == null || !result.hasOnResultMethod())
        {
            SingletonBehaviour<PhoneUI>.Get().Close();
        }
        else
        {
            // Closing is enabled again before the follow-up runs, so a phone kept open by it is no
            // longer locked.
            SingletonBehaviour<PhoneUI>.Get().EnableClosing();
            bool keepPhoneOpened = result.onResultMethodAndKeepPhoneOpened();
            if (!keepPhoneOpened)
            {
                SingletonBehaviour<PhoneUI>.Get().Close();
            }
        }
    }

    public void HangUp()
    {
        // Cancels the running call coroutine, so a hang-up before the result skips the queued
        // action and its effects.
        StopAllCoroutines();
        StartCoroutine(hangUpSequence());
    }

    IEnumerator hangUpSequence()
    {
        // Closing is enabled at once because callSequence, which would have done it, has been
        // stopped.
        SingletonBehaviour<PhoneUI>.Get().EnableClosing();

        hangupButton.alpha = 0.3f;
        hangupButton.interactable = false;

        connectionField.text = Localization.GetText(LocalizationTag.PHONE_CALL_USER_DISCONNECTED).ToUpper();
        yield return new WaitForSeconds(Randomg.Symmetrical(disconnectTimeMean, disconnectTimeSTD));

        SingletonBehaviour<PhoneUI>.Get().Close();
    }
}
