/*
 * Represents one delivered instance of a StatusUpdate, tied to an incident and a message type,
 * with the contracts it affects and its creation and retrieval dates. Each instance registers
 * itself in its StatusUpdate's updateStates on construction and takes a sequential ID. MergeFrom
 * folds a duplicate into this instance, and the repeat counter can then decorate the title and
 * body on request. Retrieval is recorded only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusUpdateState {
	public static int nextGeneratedInstanceID = 0;
	public int generatedInstanceID;

	public HashSet<ContractState> AffectedContracts = new HashSet<ContractState>();

	public StatusUpdateState(StatusUpdate statusUpdate, IncidentState incidentState, StatusUpdateType statusUpdateType, Date creationDate) {
		// Because registration happens in the constructor, every instance, closing messages
		// included, appears in updateStates.
		statusUpdate.updateStates.Add(this);

		generatedInstanceID = nextGeneratedInstanceID;
		nextGeneratedInstanceID++;

		StatusUpdate = statusUpdate;
		StatusUpdateType = statusUpdateType;
		IncidentState = incidentState;

		this.Context = new StatusUpdateContext();

		RepeatCounter = 0;
		this.creationDate.day = creationDate.day;
		this.creationDate.week = creationDate.week;
	}

	public StatusUpdate StatusUpdate { get; private set; }

	public StatusUpdateType StatusUpdateType { get; private set; }

	public Incident Incident { get { return IncidentState.Incident; } }

	public IncidentState IncidentState { get; private set; }

	public StatusUpdateContext Context { get; private set; }

	public int RepeatCounter { get; private set; }

	private bool retrieved = false;

	private Date creationDate = new Date(), retrievalDate = new Date();

	public void MergeFrom(StatusUpdateState otherState) {
		foreach(ContractState affectedContract in otherState.AffectedContracts) {
			this.AffectedContracts.Add(affectedContract);
		}

		// The counter is copied from the other state, not summed, and grows by one only when the
		// two were created in different weeks. For example, merging a state with counter 1 from
		// week 3 into one from week 4 gives 2.
		this.RepeatCounter = otherState.RepeatCounter;
		if(otherState.creationDate.week != this.creationDate.week) {
			// increase duplicates when they occur in different weeks
			this.RepeatCounter = this.RepeatCounter + 1;
		}
	}

	public bool ContentsEqual(StatusUpdateState other) {
		if (other == null)
			return false;

		// Title and body are compared in their default form without the repeat suffix, so a repeat
		// count alone never makes two states differ.
		return this.StatusUpdate.Provider == other.StatusUpdate.Provider &&
			this.Incident == other.Incident &&
			this.StatusUpdateType == other.StatusUpdateType &&
			this.GetUpdateTitle().Equals(other.GetUpdateTitle()) &&
			this.GetUpdateBody().Equals(other.GetUpdateBody());
	}

	// Retrieved is set when the corresponding StatusUpdate is fired to the UI
	public bool IsRetrieved() {
		return retrieved;
	}

	public Date GetRetrievalDate() {
		return new Date(retrievalDate.week, retrievalDate.day);
	}

	public string GetUpdateTitle(bool ApplyRepetition = false) {
		if (RepeatCounter == 0 || !ApplyRepetition)
			return StatusUpdate.GetTitle(Context, StatusUpdateType);

		// With repetition applied, the count shown is RepeatCounter plus one; for example, a
		// counter of 2 gives "Title (3)".
		return string.Format("{0} ({1})", StatusUpdate.GetTitle(Context, StatusUpdateType), RepeatCounter + 1);
	}

	public string GetUpdateBody(bool ApplyRepetition = false) {
		if (RepeatCounter == 0 || !ApplyRepetition)
			return StatusUpdate.GetBody(Context, StatusUpdateType);

		return string.Format("{0}\n{1}", StatusUpdate.GetBody(Context, StatusUpdateType), Localization.GetText(LocalizationTag.STATUSUPDATE_REPEAT_MESSAGE));
	}

	public void MarkAsRetrieved(int week, Weekday day) {
		// Only the first retrieval date is kept, and later calls are ignored.
		if (retrieved)
			return;

		retrieved = true;
		this.retrievalDate.week = week;
		this.retrievalDate.day = day;
	}
}
