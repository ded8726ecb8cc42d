/*
 * Holds per-provider knowledge and the status updates delivered for that provider. Pricing
 * knowledge is a one-way flag raised through MarkPricingLearned. Status updates collect in the
 * order they are added and are filtered by affected contract on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProviderState {
	public ProviderState(Provider provider) {
		this.Provider = provider;
	}

	public Provider Provider { get; private set; }

	public bool IsPricingLearned { get; private set; }

	public void MarkEmissionsLearned() {
		Debug.LogError("Mark Emissions Learned not yet implemented");
	}

	public GameEvents.ProviderPricingLearned onPricingLearned;
	public void MarkPricingLearned() {
		// Repeated calls return early, so onPricingLearned fires at most once.
		if (IsPricingLearned) return;

		IsPricingLearned = true;

		if (onPricingLearned != null)
			onPricingLearned(this);
	}

	private List<StatusUpdateState> allUpdates = new List<StatusUpdateState>();
	public void AddStatusUpdate(StatusUpdateState updateState) {
		allUpdates.Add(updateState);
	}

	// all updates related to this provider that affect the given contract, from least to most recent
	public List<StatusUpdateState> GetStatusUpdatesForContract(ContractState contractState) {
		List<StatusUpdateState> result = new List<StatusUpdateState>();

		foreach (StatusUpdateState update in allUpdates) {
			// Membership is tested against each update's AffectedContracts set; a contract no
			// update affects yields an empty list.
			if (update.AffectedContracts.Contains(contractState))
				result.Add(update);
		}

		return result;
	}

	public override string ToString() {
		return string.Format("{0}, Pricing learned: {1}", Provider, IsPricingLearned);
	}
}
