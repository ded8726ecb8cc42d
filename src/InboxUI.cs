/*
 * Keeps the phone's inbox as a list of pooled InboxMessage entries. An entry is made when
 * GameEvents reports a new status update or CEO message; each one is placed at sibling index
 * topSiblingIndex and hides the empty-inbox label. If a status update's state object is already
 * listed, its entry is only marked unread again. Otherwise the update is logged, any listed update
 * with equal contents is merged into it and removed, and a new entry is made. PhoneUI reads
 * HasUnreadMessage for its notification LED, and GetLatestInboxMessage finds the newest update
 * that touches a contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InboxUI : SingletonBehaviour<InboxUI> {

    //========================
    // Settings
    //========================
    [Header("Settings")]
    public int      topSiblingIndex = 2;

    //========================
    // References
    //========================
    [Header("References")]
    public Text             topBarTitle;
    public Text             emptyInbox;
    public InboxMessage     inboxMessagePrefab;

    //========================
    // State
    //========================
    private List<InboxMessage> inboxMessages = new List<InboxMessage>();

    //========================
    // MonoBehaviour Methods
    //========================
    protected override void OnEnabling () {
    }

    protected override void OnDestroying () {
    }

    /// <summary>
    /// Subscribes to both GameEvents callbacks, so no entry can appear before this has run.
    /// </summary>
    protected override void OnInitialize () {
        SingletonBehaviour<GameEvents>.Get().onStatusUpdateAvailable += OnStatusUpdateAvailable;
        SingletonBehaviour<GameEvents>.Get().onCEOMessageAvailable += OnCEOMessageAvailable;

        topBarTitle.text = Localization.GetText(LocalizationTag.PHONE_INBOX_TITLE).ToUpper();
        emptyInbox.text = Localization.GetText(LocalizationTag.PHONE_INBOX_EMPTY);
    }

    //========================
    // Getter Methods
    //========================
    public InboxMessage GetLatestInboxMessage (ContractState contract) {
        // Starting at -1 lets any retrieval week of 0 or more win, so null is returned only when
        // no status update lists the contract.
        InboxMessage result = null;
        int latestWeek = -1;

        foreach (InboxMessage inboxMessage in inboxMessages) {
            if (inboxMessage.statusUpdate == null) continue;

            if (inboxMessage.statusUpdate.AffectedContracts.Contains(contract)) {
                // The strict comparison keeps the earlier-added entry on a tie: for weeks 3, 5 and
                // 5 the first week-5 entry is returned.
                if (inboxMessage.statusUpdate.GetRetrievalDate().week > latestWeek) {
                    result = inboxMessage;
                    latestWeek = inboxMessage.statusUpdate.GetRetrievalDate().week;
                }
            }
        }

        return result;
    }

    public bool HasUnreadMessage () {
        foreach (InboxMessage inboxMessage in inboxMessages) {
            if (!inboxMessage.isRead) {
                return true;
            }
        }

        return false;
    }

    //========================
    // Setter Methods
    //========================
    private void OnCEOMessageAvailable (CEOMessageState ceoMessage) {
        // A CEO message with both an empty title and an empty body makes no entry.
        if (ceoMessage.CEOMessage.title.Length == 0 && ceoMessage.CEOMessage.message.Length == 0) return;

        InboxMessage inboxMessage = Pool.get<InboxMessage>(this, inboxMessagePrefab);
        inboxMessage.Setup(ceoMessage);
        inboxMessage.transform.SetSiblingIndex(topSiblingIndex);
        inboxMessages.Add(inboxMessage);

        emptyInbox.gameObject.SetActive(false);
    }

    private void OnStatusUpdateAvailable(StatusUpdateState updateState) {
        if (updateState.GetUpdateTitle().Length == 0 && updateState.GetUpdateBody().Length == 0) return;

        // Try to mark as unread
        bool madeUnread = TryMarkAsUnread(updateState);
        // When the same state object is delivered again, its entry is only flagged unread: there
        // is no new entry, no logged event and no merge.
        if (madeUnread) return;

        // Status Update
        SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_StatusUpdateReceived(updateState));

        // Remove older mails
        RemoveOlderMessage(updateState);

        InboxMessage inboxMessage = Pool.get<InboxMessage>(this, inboxMessagePrefab);
        inboxMessage.Setup(updateState);
        inboxMessage.transform.SetSiblingIndex(topSiblingIndex);
        inboxMessages.Add(inboxMessage);

        emptyInbox.gameObject.SetActive(false);
    }

    //========================
    // Logic Methods
    //========================
    private bool TryMarkAsUnread (StatusUpdateState updateState) {
        // Searches from the newest entry and compares by reference, so only the very same
        // StatusUpdateState object counts, not an equal copy.
        for (int i = inboxMessages.Count - 1; i >= 0; i--) {
            InboxMessage inboxMessage = inboxMessages[i];

            if (inboxMessage.statusUpdate == updateState) {
                inboxMessage.MarkAsUnread();
                return true;
            }
        }

        return false;
    }

    private void RemoveOlderMessage (StatusUpdateState updateState) {
        // Iterates backwards so RemoveAt(i) does not shift entries still to be visited; every
        // matching entry is merged and removed, not just the first.
        for (int i = inboxMessages.Count - 1; i >= 0; i--) {
            InboxMessage inboxMessage = inboxMessages[i];

            if (inboxMessage.statusUpdate == null) continue;

            // If title AND update is the same as the newest StatusUpdate, it is a repeat: Remove it (and merge the information into the new message)
            if (inboxMessage.statusUpdate.ContentsEqual(updateState)) {
                // Append/override message contents
                updateState.MergeFrom(inboxMessage.statusUpdate);

                // The entry is marked read before it is destroyed, so it stops counting as unread.
                // The empty-inbox label is not shown again here.
                if (!inboxMessage.isRead) inboxMessage.MarkAsRead();
                Destroy(inboxMessage.gameObject);
                inboxMessages.RemoveAt(i);
            }
        }
    }
}
