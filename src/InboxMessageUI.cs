/*
 * Fills the phone's full message view for either a status update or a CEO message and keeps its
 * week label current. Each Setup stores one message and clears the other, since UpdateWeek uses
 * whichever one is set. Start subscribes to week starts, so an open message relabels itself as
 * weeks pass. Only status updates also ask PhoneUI to show windows for their affected contracts,
 * and Back returns to the inbox screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InboxMessageUI : MonoBehaviour
{
#pragma warning disable 0649
	[Header("References")]
    public Text topBarTitle;
    public Image providerLogo;
    public Text providerName;
    public Text messageDate;
    public Text messageTitle;
    public Text messageBody;
#pragma warning restore 0649

    StatusUpdateState statusUpdate = null;
    CEOMessageState ceoMessage = null;

    void Start()
    {
        // The handler is added once per view; Setup calls UpdateWeek itself, so a message set
        // before Start still gets its label.
        SingletonBehaviour<GameEvents>.Get().onWeekStarted += onWeekStarted;
    }

    void onWeekStarted(int week)
    {
        UpdateWeek();
    }

    void UpdateWeek()
    {
        var gameClock = SingletonBehaviour<GameClock>.Get();
        // Stays 0 when no message is set. The labels follow the same rule as the inbox rows: this
        // week, previous week, or the week number with the system clock's year.
        int messageDisplayWeek = 0;
        int currentDisplayWeek = gameClock.GetCurrentDisplayWeek();

        if (statusUpdate != null)
        {
            messageDisplayWeek = gameClock.GetDisplayWeek(statusUpdate.GetRetrievalDate().week);
        }
        else if (ceoMessage != null)
        {
            messageDisplayWeek = gameClock.GetDisplayWeek(ceoMessage.RetrievalDate.week);
        }

        if (messageDisplayWeek == currentDisplayWeek)
        {
            messageDate.text = Localization.GetText(LocalizationTag.WEEK_THIS).ToUpper() + " ";
        }
        else if (messageDisplayWeek == currentDisplayWeek - 1)
        {
            messageDate.text = Localization.GetText(LocalizationTag.WEEK_PREVIOUS).ToUpper() + " ";
        }
        else
        {
            messageDate.text = Localization.GetValue(LocalizationUnit.WEEK, messageDisplayWeek).ToUpper() + " " + System.DateTime.Now.Year;
        }
    }

    public void Setup(StatusUpdateState statusUpdate)
    {
        this.statusUpdate = statusUpdate;
        this.ceoMessage = null;

        providerLogo.sprite = IconManager.GetProviderLogo(statusUpdate.StatusUpdate.Provider.iconIDEnum);

        topBarTitle.text = Localization.GetText(LocalizationTag.PHONE_MESSAGE_TITLE).ToUpper();

        providerName.text = statusUpdate.StatusUpdate.Provider.name;

        messageTitle.text = statusUpdate.GetUpdateTitle(true);

        messageBody.text = statusUpdate.GetUpdateBody(true);

        UpdateWeek();

        // Copies the list, so removing stopped contracts leaves the status update's own list
        // unchanged.
        var affectedContracts = new List<ContractState>(statusUpdate.AffectedContracts);
        affectedContracts.RemoveAll(a => a.Status == ContractStatus.Stopped);

        SingletonBehaviour<PhoneUI>.Get().ShowContractWindows(affectedContracts);
    }

    public void Setup(CEOMessageState ceoMessage)
    {
        this.ceoMessage = ceoMessage;
        this.statusUpdate = null;

        providerLogo.sprite = IconManager.GetCEOLogo();

        topBarTitle.text = Localization.GetText(LocalizationTag.PHONE_MESSAGE_TITLE).ToUpper();

        providerName.text = Localization.GetText(LocalizationTag.CEO_NAME);

        messageTitle.text = ceoMessage.GetMessageTitle();

        messageBody.text = ceoMessage.GetMessageBody();

        UpdateWeek();
    }


    public void Back()
    {
        SingletonBehaviour<PhoneUI>.Get().GoBack(PhoneUI.Screen.Inbox);
    }
}
