/*
 * Phone panel for one contract that offers four provider calls. Setup must run before any button
 * is used, since each button passes the stored contractState to the matching CallProviderUI
 * method. Awake fills the labels, and Setup replaces the pause label with the unpause text when
 * the contract is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContractInquiryUI : MonoBehaviour
{
    ContractState contractState;

#pragma warning disable 0649
	[Header("References")]
    public Image providerLogo;
    public Text providerName;
    public Text callForInformationField;
    public Text callToAdjustField;
    public Text callToCancelField;
    public Text callToPauseField;
#pragma warning restore 0649

    void Awake()
    {
        callForInformationField.text = Localization.GetText(LocalizationTag.PHONE_CALL_FOR_INFORMATION).ToLower();
        callToCancelField.text = Localization.GetText(LocalizationTag.PHONE_CALL_FOR_STOP).ToLower();
        callToPauseField.text = Localization.GetText(LocalizationTag.PHONE_CALL_FOR_PAUSE).ToLower();
        callToAdjustField.text = Localization.GetText(LocalizationTag.PHONE_CALL_FOR_ADJUST).ToLower();
    }


    public void Setup(ContractState contractState)
    {
        this.contractState = contractState;

        providerLogo.sprite = IconManager.GetProviderLogo(contractState.Provider.iconIDEnum);
        providerName.text = contractState.Provider.name.ToUpper();

        // The label is set both ways here, so a panel set up earlier for a paused contract does
        // not keep the unpause text.
        if (contractState.Status == ContractStatus.Paused)
        {
            callToPauseField.text = Localization.GetText(LocalizationTag.PHONE_CALL_FOR_UNPAUSE).ToLower();
        }
        else
        {
            callToPauseField.text = Localization.GetText(LocalizationTag.PHONE_CALL_FOR_PAUSE).ToLower();
        }
    }
    

    public void CallToCancel()
    {
        // Each call button hands the contract to CallProviderUI, which opens the phone and runs
        // the call.
        SingletonBehaviour<CallProviderUI>.Get().CallForContractCancel(contractState);
    }

    public void CallToAdjust()
    {
        SingletonBehaviour<CallProviderUI>.Get().CallForContractAdjust(contractState);
    }

    public void CallToPause()
    {
        SingletonBehaviour<CallProviderUI>.Get().CallForContractPause(contractState);
    }

    public void CallForInformation()
    {
        SingletonBehaviour<CallProviderUI>.Get().CallForShipmentInformation(contractState);
    }
}
