/*
 * One row of the phone inbox, showing either a status update or a CEO message, in unread fonts
 * until it is read. The static unreadCount is shared by all rows: Setup adds one, and MarkAsRead
 * and MarkAsUnread change it only on a real state change. Every change asks PhoneUI to refresh the
 * notification LED. A week-start listener, registered once per row by Setup, keeps the week label
 * current. OpenMessage logs the first viewing, marks the row read and opens the full message in
 * PhoneUI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InboxMessage : MonoBehaviour
{
    /// <summary>
    /// Counts unread rows across all instances; isRead guards every change, so each row adds at
    /// most one.
    /// </summary>
    public static int unreadCount { get; private set; } = 0;

    #pragma warning disable 0649
    [Header("References")]
    [ReadOnly] public bool isRead = false;
    /// <summary>
    /// Also tells Setup that the row was set up before, so its old unread count can be removed
    /// first.
    /// </summary>
    [ReadOnly] public bool isWeekListenerSet = false;
    public Image providerLogo;
    public Text providerAbbreviation;
    public Text title;
    public Text date;
    public Font dateFont;
    public Font readFont;
    public Font unreadFont;
    #pragma warning restore 0649
    public int week { get; private set; } = -1;
    public StatusUpdateState statusUpdate { get; private set; } = null;
    public CEOMessageState ceoMessage { get; private set; } = null;

    void SetWeekListener()
    {
        // The flag keeps repeated Setup calls from adding the handler more than once, which would
        // refresh the label several times per week.
        if (!isWeekListenerSet)
        {
            isWeekListenerSet = true;
            SingletonBehaviour<GameEvents>.Get().onWeekStarted += onWeekStarted;
        }
    }

    void onWeekStarted(int week)
    {
        UpdateWeek();
    }

    void UpdateWeek()
    {
        // Unity's bool check on a Text is false when it is missing or destroyed, so the label is
        // skipped in that case.
        if (!date)
        {
            return;
        }

        var gameClock = SingletonBehaviour<GameClock>.Get();
        // Stays 0 when the row holds neither message type.
        int messageDisplayWeek = 0;
        int currentDisplayWeek = gameClock.GetCurrentDisplayWeek();

        if (statusUpdate != null)
        {
            messageDisplayWeek = gameClock.GetDisplayWeek(statusUpdate.GetRetrievalDate().week);
        }
        else if(ceoMessage != null)
        {
            messageDisplayWeek = gameClock.GetDisplayWeek(ceoMessage.RetrievalDate.week);
        }

        // Example: with current display week 5, a message from display week 4 gets the
        // previous-week label, and one from week 3 gets its week number followed by the system
        // clock's current year.
        if (messageDisplayWeek == currentDisplayWeek)
        {
            date.text = Localization.GetText(LocalizationTag.WEEK_THIS).ToUpper() + " ";
        }
        else if (messageDisplayWeek == currentDisplayWeek - 1)
        {
            date.text = Localization.GetText(LocalizationTag.WEEK_PREVIOUS).ToUpper() + " ";
        }
        else
        {
            date.text = Localization.GetValue(LocalizationUnit.WEEK, messageDisplayWeek).ToUpper() + " " + System.DateTime.Now.Year;
        }
    }

    public void MarkAsRead()
    {
        if (!isRead)
        {
            // Read rows use readFont for the title and dateFont for the date; unread rows use
            // unreadFont for both.
            title.font = readFont;
            date.font = dateFont;
            isRead = true;
            unreadCount--;
            SingletonBehaviour<PhoneUI>.Get().HandleNotificationLED();
        }
    }

    public void MarkAsUnread()
    {
        if (isRead)
        {
            title.font = unreadFont;
            date.font = unreadFont;
            isRead = false;
            unreadCount++;
            SingletonBehaviour<PhoneUI>.Get().HandleNotificationLED();
        }
    }

    public void Setup(StatusUpdateState statusUpdate)
    {
        // A message set up before stops counting as unread first, so it is counted once.
        if (isWeekListenerSet) MarkAsRead();
        this.statusUpdate = statusUpdate;
        this.ceoMessage = null;
        SetWeekListener();

        providerLogo.sprite = IconManager.GetProviderLogo(statusUpdate.StatusUpdate.Provider.iconIDEnum);
        providerAbbreviation.text = statusUpdate.StatusUpdate.Provider.shortName;

        date.font = unreadFont;
        UpdateWeek();
        title.text = statusUpdate.GetUpdateTitle(true);
        title.font = unreadFont;

        isRead = false;
        unreadCount++;
        SingletonBehaviour<PhoneUI>.Get().HandleNotificationLED();
    }

    public void Setup(CEOMessageState ceoMessage)
    {
        // A message set up before stops counting as unread first, so it is counted once.
        if (isWeekListenerSet) MarkAsRead();
        this.ceoMessage = ceoMessage;
        this.statusUpdate = null;
        SetWeekListener();

        providerLogo.sprite = IconManager.GetCEOLogo();
        providerAbbreviation.text = Localization.GetText(LocalizationTag.CEO_ABBREVIATION);

        date.font = unreadFont;
        UpdateWeek();
        var newtitle = ceoMessage.GetMessageTitle();
        // Example: a 30-character title becomes its first 20 characters plus three dots, 23 in
        // all; titles of 23 characters or fewer are kept whole.
        title.text = (newtitle.Length > 23) ? newtitle.Substring(0, 20) + "..." : newtitle;///INGAME empirical length limit
        title.font = unreadFont;

        isRead = false;
        unreadCount++;
        SingletonBehaviour<PhoneUI>.Get().HandleNotificationLED();
    }

    public void OpenMessage()
    {
        // Fonts are reset on every open. The viewed event is logged only while the row is still
        // unread, so a row marked unread again logs another view when it is reopened.
        this.title.font = readFont;
        this.date.font = dateFont;

        if (!this.isRead)
        {
            if (statusUpdate != null)
            {
                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new PlayerAction_StatusUpdateViewed(this.statusUpdate));
            }
            else if (ceoMessage != null)
            {
                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new PlayerAction_CEOMessageViewed(this.ceoMessage));
            }
            this.MarkAsRead();
        }

        if (statusUpdate != null)
        {
            SingletonBehaviour<PhoneUI>.Get().OpenMessage(this.statusUpdate);
        }
        else if (ceoMessage != null)
        {
            SingletonBehaviour<PhoneUI>.Get().OpenMessage(this.ceoMessage);
        }
    }
}
