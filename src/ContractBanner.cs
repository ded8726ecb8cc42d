/*
 * Displays one confirmed contract as a banner. Setup binds a ContractState and a ghost transform,
 * fills the modality, route, cost, option, track-and-trace and provider visuals, and lays out a
 * day strip from the departure day to the expected day. After Setup, shipment events drive the
 * service indicators: an insurance or trucking trigger for the same generatedID pops the service
 * cost frame and the matching tick. The next different shipment leaving the Port hides them again,
 * and lastShipment is the state these handlers share.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ContractBanner : BaseBanner
{
    /// <summary>
    /// Set by Setup. The departure handler finds it by list membership and the trigger handlers
    /// compare its generatedID.
    /// </summary>
    public ContractState contractState;

    /// <summary>
    /// Vertical layout of the day indicators: day d sits at StartY + StepY * d, with separate
    /// values for the one-day marker and the multi-day strips.
    /// </summary>
    [Header("Settings")]
    public float daySingleIndicatorStartY;
    public float daySingleIndicatorStepY;
    public float dayMultiIndicatorStartY;
    public float dayMultiIndicatorStepY;

    [Header("References")]
    public new CanvasGroup canvasGroup;
    public Image modality;
    public Image route;
    public Text cost;
    public Image trackTrace;
    public Image moneyBackInsurance;
    public Image truckInsurance;
    public Image providerLogo;
    public Text providerAbbreviation;
    public GameObject serviceCostFrame;
    public Text serviceCostField;
    public GameObject tickMoneyBack;
    public GameObject tickHindranceTrucking;
    public Transform beacon;
    public RectTransform daysIndicatorSingle;
    public RectTransform daysIndicatorNormal;
    public RectTransform daysIndicatorOverflowStart;
    public RectTransform daysIndicatorOverflowEnd;
    public GameObject dayBulletPrefab;
    public GameObject pauseCloth;

    /// <summary>
    /// Shipment that last touched the service indicators; departures of this same shipment leave a
    /// popped frame or tick in place.
    /// </summary>
    private Shipment lastShipment;
    private bool isPaused;

    private void Start()
    {
        // Subscribes once; each handler filters for this banner's contract itself.
        GameEvents.Get().onShipmentInsuranceTriggered += onShipmentInsuranceTriggered;
        GameEvents.Get().onShipmentTruckingTriggered += onShipmentTruckingTriggered;
        GameEvents.Get().onShipmentDeparted += onShipmentDeparted;
    }

    private void onShipmentDeparted(Shipment shipment, Location from, Location to)
    {
        // Only a departure from the Port, by a shipment whose contracts include this one, resets
        // the indicators. The trigger handlers store their shipment in lastShipment, so the
        // shipment that triggered a service keeps its indicators when it departs, and only the
        // next different shipment hides them.
        if ((shipment.AllContracts.Contains(contractState)) && from == Location.Port)
        {
            if (lastShipment != shipment)
            {
                lastShipment = shipment;

                Transition.Unpop(serviceCostFrame, "service");
                Transition.Unpop(tickHindranceTrucking, "service");
                Transition.Unpop(tickMoneyBack, "service");
            }
        }
    }

    private void onShipmentTruckingTriggered(ContractState contract, IncidentState incident, Shipment shipment)
    {
        if (contractState.generatedID == contract.generatedID)
        {
            Transition.Pop(serviceCostFrame, "service");
            // Charges trucking for the whole shipment, e.g. a cost of 100 per TEU on a 3 TEU
            // shipment shows 300.
            serviceCostField.Localize(LocalizationUnit.COST, contract.Provider.costTruckingInCaseOfHindrance * shipment.NumTEU);
            Transition.Pop(tickHindranceTrucking, "service");

            lastShipment = shipment;
        }
    }

    private void onShipmentInsuranceTriggered(ContractState contract, IncidentState incident, Shipment shipment)
    {
        if (contractState.generatedID == contract.generatedID)
        {
            // Unlike trucking, no amount is shown; the field gets the refunded label.
            lastShipment = shipment;
            Transition.Pop(serviceCostFrame, "service");
            serviceCostField.Localize(LocalizationTag.LABEL_REFUNDED);
            Transition.Pop(tickMoneyBack, "service");
        }
    }

    public void SetPaused(bool paused)
    {
        isPaused = paused;

        if (paused)
        {
            Transition.Pop(pauseCloth, "pause");
        }
        else
        {
            Transition.Unpop(pauseCloth, "pause");
        }
    }

    /// <summary>
    /// The contract is stored and the old bullets are cleared before SetupRangeIndicators adds new
    /// ones, so a pooled banner reused for another contract does not keep its earlier bullets.
    /// </summary>
    public void Setup(ContractState contractState, Transform ghost)
    {
        SetupBase(ghost);

        this.contractState = contractState;

        Clear();

        var modalities = contractState.Provider.GetModalities();
        // A provider with all three modalities gets the combined icon. Otherwise the loop leaves
        // the icon of the last modality in the list, and an empty list keeps the sprite already
        // there.
        if (modalities.Count == 3)
        {
            modality.sprite = IconManager.GetMultiModalityContractIcon();
        }
        else
        {
            foreach (var modality in contractState.Provider.GetModalities())
            {
                this.modality.sprite = IconManager.GetModalityContractIcon(modality);
            }
        }
        // Puts the pause cloth and the three service indicators into their PopStart state, under
        // the same group names that SetPaused and the event handlers use.
        Transition.PopStart(pauseCloth, "pause");
        canvasGroup.alpha = 1f;
        route.sprite = IconManager.GetFullRouteIcon(contractState.GetRouteType());
        cost.text = Localization.GetValue(LocalizationUnit.COST, contractState.GetWeeklyCost());
        moneyBackInsurance.sprite = IconManager.GetContractOptionIcon(ContractOption.InsuranceAgainstLateArrival, contractState.IsOptionChecked(ContractOption.InsuranceAgainstLateArrival));
        truckInsurance.sprite = IconManager.GetContractOptionIcon(ContractOption.TruckingInCaseOfHindrance, contractState.IsOptionChecked(ContractOption.TruckingInCaseOfHindrance));
        trackTrace.sprite = IconManager.GetContractTrackTraceIcon(contractState.Provider.communicationLevelEnum == CommunicationLevel.TrackAndTrace);
        providerLogo.sprite = IconManager.GetProviderLogo(contractState.Provider.iconIDEnum);
        providerAbbreviation.text = contractState.Provider.shortName;
        Transition.PopStart(serviceCostFrame, "service");
        Transition.PopStart(tickHindranceTrucking, "service");
        Transition.PopStart(tickMoneyBack, "service");
        SetupRangeIndicators();
    }

    /// <summary>
    /// Passes each day container's children to Pool.putChildren, then destroys any children still
    /// under it, iterating from the last child down.
    /// </summary>
    void Clear()
    {
        Pool.putChildren(daysIndicatorNormal);
        Pool.putChildren(daysIndicatorOverflowStart);
        Pool.putChildren(daysIndicatorOverflowEnd);
        for (int i = daysIndicatorNormal.childCount - 1; i >= 0; i--)
        {
            Destroy(daysIndicatorNormal.GetChild(i).gameObject);
        }
        for (int i = daysIndicatorOverflowStart.childCount - 1; i >= 0; i--)
        {
            Destroy(daysIndicatorOverflowStart.GetChild(i).gameObject);
        }
        for (int i = daysIndicatorOverflowEnd.childCount - 1; i >= 0; i--)
        {
            Destroy(daysIndicatorOverflowEnd.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Hides all four day indicators, then enables one layout. The single marker is used when
    /// departure and expected day match, one strip when the range lies within one week, and a start
    /// and end strip when the expected day comes before the departure day.
    /// </summary>
    void SetupRangeIndicators()
    {
        daysIndicatorSingle.gameObject.SetActive(false);
        daysIndicatorNormal.gameObject.SetActive(false);
        daysIndicatorOverflowStart.gameObject.SetActive(false);
        daysIndicatorOverflowEnd.gameObject.SetActive(false);

        var departureDay = (int) contractState.DepartureDay;
        var expectedDay = (int) contractState.ExpectedDay;

        if (departureDay == expectedDay)
        {
            daysIndicatorSingle.gameObject.SetActive(true);
            // e.g. StartY 10, StepY -20 and departure day 2 put the marker at y = -30.
            daysIndicatorSingle.anchoredPosition = daysIndicatorSingle.anchoredPosition.sety(daySingleIndicatorStartY + daySingleIndicatorStepY * departureDay);
        }
        else if (departureDay <= expectedDay)
        {
            daysIndicatorNormal.gameObject.SetActive(true);
            daysIndicatorNormal.anchoredPosition = daysIndicatorNormal.anchoredPosition.sety(dayMultiIndicatorStartY + dayMultiIndicatorStepY * departureDay);

            // One bullet per day, both ends included, e.g. departure 1 and expected 3 give 3
            // bullets.
            var count = expectedDay - departureDay + 1;
            while (count-- > 0)
            {
                Pool.get(daysIndicatorNormal, dayBulletPrefab);
            }
        }
        else
        {
            daysIndicatorOverflowStart.gameObject.SetActive(true);
            daysIndicatorOverflowEnd.gameObject.SetActive(true);
            daysIndicatorOverflowEnd.anchoredPosition = daysIndicatorOverflowEnd.anchoredPosition.sety(dayMultiIndicatorStartY + dayMultiIndicatorStepY * departureDay);

            // Start piece covers day 0 to expectedDay, e.g. expected day 1 gives 2 bullets.
            var count = expectedDay + 1;
            while (count-- > 0)
            {
                Pool.get(daysIndicatorOverflowStart, dayBulletPrefab);
            }
            // End piece covers departureDay to day 6, e.g. departure day 5 gives 2 bullets.
            count = 7 - departureDay;
            while (count-- > 0)
            {
                Pool.get(daysIndicatorOverflowEnd, dayBulletPrefab);
            }
        }
    }

    /// <summary>
    /// Hands this banner's contract to the phone UI's inquiry view; ViewContract does the same with
    /// the signing UI.
    /// </summary>
    public void CallProvider()
    {
        PhoneUI.Get().OpenContractInquiry(contractState);
    }

    public void ViewContract()
    {
        SigningUI.Get().OpenContract(contractState);
    }
}
