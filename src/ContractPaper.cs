/*
 * Fills in and drives a contract form for one order and one provider. Awake localizes the labels
 * once and wires every checkbox to write into a draft ContractState and then redraw. Either public
 * Setup overload, or SetupAdjusting, loads the order, provider and their states and builds the
 * draft; the shared private Setup then resets the form, unlocks only what the provider offers, and
 * calls UpdateContract. UpdateContract recomputes the summary fields from the draft on each
 * change. Sign checks the selections and pricing before asking the order state to accept the
 * draft, and the call buttons route through CallProviderUI and redraw when the call ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContractPaper : MonoBehaviour
{
    #region references

    [Header("References")] 
    public Text contractTitle;
    public InformationField providerField;
    public Image providerLogo;
    public InformationField productField;
    public InformationField modalityField;
    public InformationField routeField;
    public InformationField periodField;
    public InformationField pickupField;
    public InformationField deliveryField;
    public InformationField weeklyTeuField;
    public InformationField emissionsField;
    public InformationField costField;
    
    /// <summary>
    /// Seven boxes indexed by Weekday value and six indexed by days underway (0 to 5), matching the
    /// loops in Awake; options uses fixed slots 0 to 3 for last mile, track and trace, late
    /// insurance and hindrance trucking.
    /// </summary>
    public List<Checkbox> pickupDays;
    public List<Checkbox> deliveryDays;
    public List<Checkbox> options;
    
    public GameObject signButton;
    
    public Button callForCostButton;
    public Button callForEmissionsButton;
    
    public Text pickupTitle;
    public Text deliveryTitle;
    public Text servicesTitle;
    public Text signTitle;
    public Text uponTruckingUseInfo;
    public Text responseField;

    public Transform responseFrame;


    #endregion

    [Space(20)] 
    public GameState gameState;

    /// <summary>
    /// The draft being edited, created fresh by each Setup overload; every checkbox callback writes
    /// into it, and Sign and the call methods hand it on.
    /// </summary>
    private ContractState contractState;
    private ProviderState providerState;
    private OrderState orderState;
    private Provider provider;
    private Order order;
    
    private void OnDestroy()
    {
        // Static hook on Checkbox, run whenever this paper is destroyed.
        Checkbox.OnSceneDestroy();
    }

    private void Awake()
    {
        contractTitle.text = Localization.GetText(LocalizationTag.LABEL_CONTRACT).ToUpper();

        providerField.SetTitle(Localization.GetText(LocalizationTag.LABEL_PROVIDER));
        productField.SetTitle(Localization.GetText(LocalizationTag.LABEL_PRODUCT));
        modalityField.SetTitle(Localization.GetText(LocalizationTag.LABEL_MODALITY));
        routeField.SetTitle(Localization.GetText(LocalizationTag.LABEL_ROUTE));
        periodField.SetTitle(Localization.GetText(LocalizationTag.LABEL_PERIOD));
        pickupField.SetTitle(Localization.GetText(LocalizationTag.LABEL_PICK_UP));
        deliveryField.SetTitle(Localization.GetText(LocalizationTag.LABEL_DELIVERY));
        weeklyTeuField.SetTitle(Localization.GetText(LocalizationTag.LABEL_WEEKLY));
        emissionsField.SetTitle(Localization.GetText(LocalizationTag.LABEL_EXP_EMISSIONS));
        costField.SetTitle(Localization.GetText(LocalizationTag.LABEL_COST));

        pickupTitle.text = Localization.GetText(LocalizationTag.LABEL_PICK_UP).ToUpper();
        deliveryTitle.text = Localization.GetText(LocalizationTag.LABEL_DELIVERY_TIME).ToUpper();
        servicesTitle.text = Localization.GetText(LocalizationTag.LABEL_SERVICES).ToUpper();
        signTitle.text = Localization.GetText(LocalizationTag.LABEL_SIGNATURE).ToUpper();

        // i is copied into day so each lambda keeps its own index; capturing the loop variable
        // directly could leave every callback with the same, final value.
        for (int i = 0; i < 7; i++)
        {
            int day = i;
            
            pickupDays[i].SetContentText(Localization.GetTextOffsetted(LocalizationTag.DAY_0, i));
            pickupDays[i].onCheckboxUpdate = () =>
            {
                // Only a checked box writes to the draft, so unchecking one keeps the previous
                // departure day in contractState; UpdateContract then decides from the boxes, not
                // the draft, whether to show it.
                if (pickupDays[day].IsChecked())
                {
                    contractState.SetDepartureDay((Weekday) day);
                }
                UpdateContract();
            };
        }
        // Box index equals days underway, so the box at 2 stores 2 in the draft.
        for (int i = 0; i < 6; i++)
        {
            int days = i;
            deliveryDays[i].SetContentText(Localization.GetTextOffsetted(LocalizationTag.DELIVER_DAYS_0, i));
            deliveryDays[i].onCheckboxUpdate = () =>
            {
                if (deliveryDays[days].IsChecked())
                {
                    contractState.SetDaysUnderway(days);
                }
                UpdateContract();
            };
        }
        options[0].SetContentText(Localization.GetText(LocalizationTag.SERVICE_LAST_MILE));
        options[0].onCheckboxUpdate = () =>
        {
            contractState.SetOptionChecked(ContractOption.IncludingLastMile, options[0].IsChecked());
            UpdateContract();
        };
        // Track and trace gets no callback: its box is only set from the provider's communication
        // level in Setup.
        options[1].SetContentText(Localization.GetText(LocalizationTag.SERVICE_TRACK_AND_TRACE));
        options[2].SetContentText(Localization.GetText(LocalizationTag.SERVICE_LATE_INSURANCE));
        options[2].onCheckboxUpdate = () =>
        {
            contractState.SetOptionChecked(ContractOption.InsuranceAgainstLateArrival, options[2].IsChecked());
            UpdateContract();
        };
        options[3].SetContentText(Localization.GetText(LocalizationTag.SERVICE_HINDRANCE_TRUCKING));
        options[3].onCheckboxUpdate = () =>
        {
            contractState.SetOptionChecked(ContractOption.TruckingInCaseOfHindrance, options[3].IsChecked());
            UpdateContract();
        };
    }

    /// <summary>
    /// Returns the form to a blank, locked state: every box unchecked and non-interactable,
    /// response frame hidden, and sign and call buttons shown. Setup runs this first and then
    /// unlocks only what the current provider allows, so nothing from an earlier provider stays
    /// enabled.
    /// </summary>
    private void Reset()
    {
        emissionsField.SetContent(string.Empty);
        costField.SetContent(string.Empty);
        
        responseFrame.gameObject.SetActive(true);
        Transition.UnpopEnd(responseFrame, "sign_response");

        foreach (Checkbox box in pickupDays)
        {
            box.SetInteractable(false);
            box.SetChecked(false);
        }
        foreach (Checkbox box in options)
        {
            box.SetInteractable(false);
            box.SetChecked(false);
        }
        foreach (Checkbox box in deliveryDays)
        {
            box.SetInteractable(false);
            box.SetChecked(false);
        }
        signButton.gameObject.SetActive(true);
        callForCostButton.interactable = true;
        callForCostButton.gameObject.SetActive(true);
        
        callForEmissionsButton.interactable = true;
        callForEmissionsButton.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Read-only view: the contract's own choices on an unannounced copy, then hiding everything
    /// that could change or sign the contract.
    /// </summary>
    public void SetupViewing(ContractState contract)
    {
        SetupAdjusting(contract, true);
        callForCostButton.gameObject.SetActive(false);
        callForEmissionsButton.gameObject.SetActive(false);
        signButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Works on a draft copy, so the existing contract stays untouched until a new one is signed.
    /// A copy for viewing is not announced as a new draft.
    /// </summary>
    public void SetupAdjusting(ContractState contract, bool viewing = false)
    {
        order = contract.Order;
        provider = contract.Provider;
        orderState = contract.OrderState;
        providerState = contract.ProviderState;
        
        contractState = viewing ? contract.CreateDraftCopy() : GameInput.CreateDraftContractFromExisting(contract);
        
        Setup();

        // Guards the index so an out-of-range departure value leaves every pickup box unchecked.
        if (pickupDays.Count > (int) contract.DepartureDay)
        {
            pickupDays[(int) contract.DepartureDay].SetChecked(true);
        }

        // The count without last-mile extra days, the same value the boxes are indexed by; for
        // example 3 checks deliveryDays[3].
        int daysUnderway = contract.GetDaysUnderway(false);
        if (deliveryDays.Count > daysUnderway)
        {
            deliveryDays[daysUnderway].SetChecked(true);
        }

        // Slot 1 (track and trace) is skipped here because Setup already set it from the provider.
        options[0].SetChecked(contract.IsOptionChecked(ContractOption.IncludingLastMile));
        options[2].SetChecked(contract.IsOptionChecked(ContractOption.InsuranceAgainstLateArrival));
        options[3].SetChecked(contract.IsOptionChecked(ContractOption.TruckingInCaseOfHindrance));
    }
    
    /// <summary>
    /// Starts a brand-new draft for the pair, looking up their states in gameState, unlike
    /// SetupAdjusting, which takes them from an existing contract.
    /// </summary>
    public void Setup(Order order, Provider provider)
    {
        this.order = order;
        this.provider = provider;
        orderState = gameState.GetOrderStateByOrder(order);
        providerState = gameState.GetProviderStateByProvider(provider);
        
        contractState = GameInput.CreateDraftContract(orderState, providerState);
        
        Setup();
    }

    /// <summary>
    /// Needs order, provider, orderState, providerState and contractState already assigned by a
    /// public setup method.
    /// </summary>
    private void Setup()
    {
        Reset();

        providerField.SetContent(provider.name);
        providerLogo.sprite = IconManager.GetProviderLogo(provider.iconIDEnum);
        productField.SetContent(Localization.GetTextOffsetted(LocalizationTag.PRODUCT_TYPE_0_NAME, (int) order.productTypeEnum));
        // One modality gives its own name, looked up by enum offset; zero or several give the
        // multi-modality text.
        var modalities = new List<Modality>(provider.GetModalities());
        if (modalities.Count == 1)
        {
            modalityField.SetContent(Localization.GetTextOffsetted(LocalizationTag.MODALITY_0, (int) modalities[0]));
        }
        else
        {
            modalityField.SetContent(Localization.GetText(LocalizationTag.MODALITY_MULTI));
        }
        // Builds e.g. "<week 3> until 10" from the order's activation and deactivation weeks via
        // the game clock's display weeks; only the first week goes through the WEEK unit.
        periodField.SetContent(
            Localization.GetValue(LocalizationUnit.WEEK, SingletonBehaviour<GameClock>.Get().GetDisplayWeek(order.weekActivate)) 
            + " " 
            + Localization.GetText(LocalizationTag.WEEKS_UNTIL) 
            + " " 
            + SingletonBehaviour<GameClock>.Get().GetDisplayWeek(order.weekDeactivate));
        weeklyTeuField.SetContent(Localization.GetValue(LocalizationUnit.TEU, order.weeklyTEU.ToString()));
        
        // Only the provider's departure weekdays and arrival day counts become clickable; the rest
        // stay locked from Reset.
        foreach (Weekday day in provider.GetDepartureDays())
        {
            pickupDays[(int) day].SetInteractable(true);
        }

        foreach (ScheduleEntry day in provider.GetArrivalDays())
        {
            int daysUnderway = day.daysUnderwayToShow;
            deliveryDays[daysUnderway].SetInteractable(true);
        }
        
        HandleOption(provider, 0, ContractOption.IncludingLastMile);
        HandleOption(provider, 2, ContractOption.InsuranceAgainstLateArrival);
        HandleOption(provider, 3, ContractOption.TruckingInCaseOfHindrance);
        
        // Checked when the provider's communication level is TrackAndTrace; Reset left this box
        // non-interactable.
        options[1].SetChecked(provider.communicationLevelEnum == CommunicationLevel.TrackAndTrace);
        
        // Label choice: included last mile or zero extra days shows the bare service name; 1 adds
        // the single-day suffix; any other count, e.g. 2, adds the plural suffix with "{N}"
        // replaced by "2".
        int dayExtra = provider.daysUnderwayLastMileToShow;
        if (provider.IsOptionIncluded(ContractOption.IncludingLastMile) || dayExtra == 0)
        {
            options[0].SetContentText(Localization.GetText(LocalizationTag.SERVICE_LAST_MILE));
        }
        else if (dayExtra == 1)
        {
            options[0].SetContentText(Localization.GetText(LocalizationTag.SERVICE_LAST_MILE) + " " +
                                      Localization.GetText(LocalizationTag.SERVICE_LAST_MILE_EXTRA_DAY));
        }
        else
        {
            options[0].SetContentText(Localization.GetText(LocalizationTag.SERVICE_LAST_MILE) + " " +
                                      Localization.GetText(LocalizationTag.SERVICE_LAST_MILE_EXTRA_DAYS)
                                          .Replace("{N}", dayExtra.ToString()));
        }

        // Shows the per-TEU trucking cost only when the provider offers that option; otherwise the
        // line is blanked.
        if (provider.IsOptionAvailable(ContractOption.TruckingInCaseOfHindrance))
        {
            string costTruckingInCaseOfHindrance =
                Localization.GetValue(LocalizationUnit.COST_PER_TEU, provider.costTruckingInCaseOfHindrance);
            uponTruckingUseInfo.text = Localization.GetText(LocalizationTag.REPORT_SERVICE_TRUCKING_COST)
                .Replace("{cost}", costTruckingInCaseOfHindrance);
        }
        else
        {
            uponTruckingUseInfo.text = string.Empty;
        }
        
        UpdateContract();
    }

    /// <summary>
    /// Locks an option that is included or unavailable, so the player can toggle only options that
    /// are available but not included; an included option shows checked and cannot be unticked.
    /// </summary>
    private void HandleOption(Provider provider, int optionIndex, ContractOption option)
    {
        options[optionIndex].SetInteractable(provider.IsOptionAvailable(option) && !provider.IsOptionIncluded(option));
        options[optionIndex].SetChecked(provider.IsOptionIncluded(option));
    }

    /// <summary>
    /// Reads the boxes rather than the draft, because the draft keeps its last departure day after
    /// every box is unchecked.
    /// </summary>
    private bool IsPickupDaySelected()
    {
        foreach (Checkbox box in pickupDays)
        {
            if (box.IsChecked())
            {
                return true;
            }
        }
        return false;
    }

    private bool IsDeliveryDaySelected()
    {
        foreach (Checkbox box in deliveryDays)
        {
            if (box.IsChecked())
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Redraws the summary from the draft on each change. Fields are cleared first so stale values
    /// never remain: pickup needs a checked pickup box; delivery day and emissions also need a
    /// checked delivery box; cost additionally needs learned pricing. The cost button shows until
    /// pricing is learned, and the emissions button is hidden on every redraw.
    /// </summary>
    private void UpdateContract()
    {
        callForCostButton.gameObject.SetActive(!providerState.IsPricingLearned);
        callForEmissionsButton.gameObject.SetActive(false);

        pickupField.SetContent(string.Empty);
        costField.SetContent(string.Empty);
        emissionsField.SetContent(string.Empty);
        deliveryField.SetContent(string.Empty);
        
        if (IsPickupDaySelected())
        {
            pickupField.SetContent(Localization.GetTextOffsetted(LocalizationTag.DAY_0, (int) contractState.DepartureDay));

            if (IsDeliveryDaySelected())
            {
                deliveryField.SetContent(Localization.GetTextOffsetted(LocalizationTag.DAY_0, (int) contractState.ExpectedDay));
                emissionsField.SetContent(Localization.GetValue(LocalizationUnit.EMISSIONS_PER_TEU, contractState.GetPredictedEmissionsPerTEU()));
                if (providerState.IsPricingLearned)
                {
                    costField.SetContent(Localization.GetValue(LocalizationUnit.COST_PER_TEU, contractState.GetWeeklyCostPerTEU()));
                }
            }
        }
        
        string northName = Localization.GetText(LocalizationTag.NODE_NORTH);
        string southName = Localization.GetText(LocalizationTag.NODE_SOUTH);
        string destiName = Localization.GetText(LocalizationTag.NODE_DESTI);
        string from = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_FROM);
        string to = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_TO);
        string via = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_VIA);
        string direct = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_DIRECT);
        string route = string.Empty;
        // Route types without a case here, such as Invalid, leave the route field empty.
        switch (contractState.GetRouteType())
        {
            case RouteType.PortToNorth:
                route = to + " " + northName;
                break;
            case RouteType.PortToSouth:
                route = to + " " + southName;
                break;
            case RouteType.PortToDestiDirect:
                route = destiName + " " + direct;
                break;
            case RouteType.PortToDestiViaNorth:
                route = destiName + " " + via + " " + northName;
                break;
            case RouteType.PortToDestiViaSouth:
                route = destiName + " " + via + " " + southName;
                break;
            case RouteType.NorthToDesti:
                route = from + " " + northName + " " + to + " " + destiName;
                break;
            case RouteType.SouthToDesti:
                route = from + " " + southName + " " + to + " " + destiName;
                break;
        }
        routeField.SetContent(route);
    }

    /// <summary>
    /// Checks run in order: missing pickup or delivery selection, then unlearned pricing, each
    /// showing its message in the response frame; only then is the draft offered to its order
    /// state. The result picks the response: Accepted closes the frame, and overlap, disconnect or
    /// anything else shows a message.
    /// </summary>
    public void Sign()
    {
        // Only the first box of each list is asked; its radio-group query covers the whole group.
        if (!pickupDays[0].IsCheckedRadioGroup() || !deliveryDays[0].IsCheckedRadioGroup())
        {
            Transition.Unpop(responseFrame, "sign_response");
            responseField.text = Localization.GetText(LocalizationTag.CONTRACT_INVALID);
        }
        else if (!providerState.IsPricingLearned)
        {
            Transition.Unpop(responseFrame, "sign_response");
            responseField.text = Localization.GetText(LocalizationTag.CONTRACT_NOPRICE);
        }
        else
        {
            switch (contractState.OrderState.AcceptsNewContract(contractState))
            {
                case AcceptContractResult.Accepted:
                    Transition.UnpopEnd(responseFrame, "sign_response");
                    break;
                case AcceptContractResult.RouteOverlap:
                    Transition.Unpop(responseFrame, "sign_response");
                    responseField.text = Localization.GetText(LocalizationTag.CONTRACT_OVERLAP);
                    break;
                case AcceptContractResult.RouteDisconnect:
                    Transition.Unpop(responseFrame, "sign_response");
                    responseField.text = Localization.GetText(LocalizationTag.CONTRACT_DISCONNECT);
                    break;
                default:
                    Transition.Unpop(responseFrame, "sign_response");
                    responseField.text = Localization.GetText(LocalizationTag.ERROR_IMPOSSIBLE);
                    break;
            }

            // The signing UI closes only if the draft's status is Active when the confirmation
            // call ends with a result.
            SingletonBehaviour<CallProviderUI>.Get().CallToConfirmContract(contractState);
            SingletonBehaviour<CallProviderUI>.Get().SetOnCallEndedWithResultListener(() =>
            {
                if (contractState.Status == ContractStatus.Active)
                {
                    SingletonBehaviour<SigningUI>.Get().Close();
                }
            });
        }
    }

    /// <summary>
    /// After the call, UpdateContract runs again, so once pricing is learned the cost appears and
    /// the cost button hides.
    /// </summary>
    public void CallforCost()
    {
        SingletonBehaviour<CallProviderUI>.Get().CallForProviderPrices(contractState, contractState.ProviderState);
        SingletonBehaviour<CallProviderUI>.Get().SetOnCallEndedWithResultListener(UpdateContract);
    }

    /// <summary>
    /// Redraws on call end like CallforCost; the emissions button itself is hidden by every
    /// UpdateContract.
    /// </summary>
    public void CallForEmissions()
    {
        SingletonBehaviour<CallProviderUI>.Get().CallForProviderEmissions(contractState, contractState.ProviderState);
        SingletonBehaviour<CallProviderUI>.Get().SetOnCallEndedWithResultListener(UpdateContract);
    }
}
