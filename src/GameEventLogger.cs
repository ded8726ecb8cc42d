/*
 * Writes a Unity log line for game events raised through GameEvents. Awake resolves the events
 * reference through AlvaBex.FindObjectIfNull, then subscribes one handler per event in each group
 * whose flag is true: time, provider, contract, order, shipment, incident and score. Each handler
 * builds a prefix from the runtime type name and its own method name, found by reflection, and
 * appends selected event arguments. Handlers only format and log; they never change game state.
 */
using UnityEngine;
using System.Reflection;

public class GameEventLogger : MonoBehaviour {

	/// <summary>
	/// Can be assigned in the Inspector; Awake replaces it with the result of
	/// AlvaBex.FindObjectIfNull before subscribing.
	/// </summary>
	public GameEvents events;

	/// <summary>
	/// Each flag enables one group of subscriptions, and all default to true. Unity applies
	/// serialized Inspector values before Awake, so unticking a flag there keeps that group
	/// unsubscribed. The flags are read only in Awake, so changing one at runtime adds or removes
	/// nothing.
	/// </summary>
	public bool logTimeEvents = true;
	public bool logProviderEvents = true;
	public bool logContractEvents = true;
	public bool logOrderEvents = true;
	public bool logShipmentEvents = true;
	public bool logIncidentEvents = true;
	public bool logScoreEvents = true;

	void Awake () {
		events = AlvaBex.FindObjectIfNull(events);

		if(logTimeEvents) {
			// The logged name is the handler's, not the event's: onDayStarted appears as
			// LogDayChanged and onWeekStarted as LogWeekChanged.
			events.onPauseChanged += LogPauseChanged;
			events.onDayStarted += LogDayChanged;
			events.onWeekStarted += LogWeekChanged;

			// Round start and end belong to the time group, so they follow logTimeEvents.
			events.onRoundStarted += LogRoundStarted;
			events.onRoundEnded += LogRoundEnded;
		}


		if(logProviderEvents) {
			events.onProviderAdded += LogProviderAdded;
			// Pricing-learned events are logged with the same single provider argument as provider
			// additions.
			events.onProviderPricingLearned += LogProviderPricingLearned;
		}

		if(logContractEvents) {
			events.onContractScheduleChange += LogContractScheduleChanged;
			events.onContractOptionChange += LogContractOptionChanged;
			events.onContractStatusChange += LogContractStatusChanged;
			events.onContractCreated += LogContractCreated;
			events.onContractConfirmed += LogContractConfirmed;
			events.onContractAborted += LogContractAborted;
			events.onContractPaused += LogContractPaused;
			events.onContractResumed += LogContractResumed;
			events.onContractStopped += LogContractStopped;
		}

		if(logOrderEvents) {
			// Order reliability changes are subscribed here under logOrderEvents. Per-product
			// reliability is in the score group instead.
			events.onOrderAnnounced += LogOrderAnnounced;
			events.onOrderActivated += LogOrderActivated;
			events.onOrderDeactivated += LogOrderDeactivated;
			events.onOrderCompleted += LogOrderCompleted;
			events.onOrderArrivedTEUChanged += LogOrderArrivedTEUChange;
			events.onOrderExpectedTEUChanged += LogOrderExpectedTEUChange;
			events.onOrderReliabilityChanged += LogOrderReliabilityChange;
		}

		if(logShipmentEvents) {
			// onShipmentSpawned is logged under the name LogShipmentStarted.
			events.onShipmentSpawned += LogShipmentStarted;
			events.onShipmentCompleted += LogShipmentCompleted;
			events.onShipmentDeparted += LogShipmentDeparted;
			events.onShipmentArrived += LogShipmentArrived;
			
			// Insurance and trucking triggers and both delay events are subscribed under
			// logShipmentEvents, not under the contract or incident flags.
			events.onShipmentInsuranceTriggered += LogShipmentInsuranceTriggered;
			events.onShipmentTruckingTriggered += LogShipmentTruckingTriggered;
			// The A handler receives and prints a day count; the B handler does not. Both also
			// take the contract, incident state and shipment.
			events.onShipmentDelayedA += LogShipmentDelayedA;
			events.onShipmentDelayedB += LogShipmentDelayedB;
		}

		if(logIncidentEvents) {
			events.onIncidentStarted += LogIncidentStarted;
			events.onIncidentEnded += LogIncidentEnded;

			// News items and status updates are tied to logIncidentEvents, so clearing that flag
			// silences them as well.
			events.onNewsItemAvailable += LogNewsItemAvailable;
			events.onStatusUpdateAvailable += LogStatusUpdateAvailable;
		}

		if(logScoreEvents) {
			// The score group covers cost, CO2, workload and per-product reliability.
			events.onCostChanged += LogCostChanged;
			events.onCO2Changed += LogCO2Changed;
			events.onWorkloadChanged += LogWorkloadChanged;
			events.onProductReliabilityChanged += LogProductReliabilityChanged;
		}
	}

	#region time listeners
	private void LogPauseChanged(bool newPaused)
	{
		// GetCurrentMethod returns the running method, so Name is the handler's own name. Every
		// handler below repeats this pattern, giving a prefix such as
		// "GameEventLogger.LogPauseChanged", followed here by "True" when the game pauses.
		var method = MethodInfo.GetCurrentMethod();
		// GetType() gives the runtime type, so a subclass would print its own type name in the
		// prefix.
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, newPaused);
	}
	private void LogDayChanged(Date date)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, date);
	}
	private void LogWeekChanged(int week)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, week);
	}
	private void LogRoundStarted()
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}", GetType().Name + "." + method.Name);
	}
	private void LogRoundEnded(Scenario scenario, GameState state, RoundStats roundStats)
	{
		// The scenario, state and round statistics are received but not printed; only the prefix
		// is logged.
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}", GetType().Name + "." + method.Name);
	}
	#endregion

	#region provider listeners
	private void LogProviderAdded(ProviderState provider)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, provider);
	}
	private void LogProviderPricingLearned(ProviderState provider)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, provider);
	}
	#endregion

	#region contract listeners
	private void LogContractScheduleChanged(ContractState pendingContract, Weekday newDepartureDay, ScheduleEntry newSchedule)
	{
		var method = MethodInfo.GetCurrentMethod();
		// Prints the contract, the new departure day and the schedule entry, each through its
		// string form.
		Debug.LogFormat("{0}: {1} {2} {3}", GetType().Name + "." + method.Name, pendingContract, newDepartureDay, newSchedule);
	}
	private void LogContractOptionChanged(ContractState pendingContract, ContractOption option, bool newChecked)
	{
		var method = MethodInfo.GetCurrentMethod();
		// The contract is not printed, only the option and its new checked value.
		Debug.LogFormat("{0}: {1} {2}", GetType().Name + "." + method.Name, option, newChecked);
	}
	private void LogContractStatusChanged(ContractState pendingContract, ContractStatus oldStatus, ContractStatus newStatus)
	{
		var method = MethodInfo.GetCurrentMethod();
		// Old status first, then new.
		Debug.LogFormat("{0}: {1} {2}", GetType().Name + "." + method.Name, oldStatus, newStatus);
	}
	private void LogContractCreated(ContractState contract)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, contract);
	}
	private void LogContractAborted(ContractState contract)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, contract);
	}
	private void LogContractConfirmed(ContractState contract)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, contract);
	}
	private void LogContractPaused(ContractState contract)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, contract);
	}
	private void LogContractResumed(ContractState contract)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, contract);
	}
	private void LogContractStopped(ContractState contract)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, contract);
	}
	#endregion

	#region order listeners
	private void LogOrderAnnounced(OrderState orderState)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, orderState);
	}
	private void LogOrderActivated(OrderState orderState)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, orderState);
	}
	private void LogOrderDeactivated(OrderState orderState)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, orderState);
	}
	private void LogOrderCompleted(OrderState orderState)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, orderState);
	}
	private void LogOrderArrivedTEUChange(OrderState orderState, int oldArrivedTEU, int newArrivedTEU)
	{
		var method = MethodInfo.GetCurrentMethod();
		// Prints the old and new arrived TEU without the order: a change from 4 to 6 ends in "4
		// 6".
		Debug.LogFormat("{0}: {1} {2}", GetType().Name + "." + method.Name, oldArrivedTEU, newArrivedTEU);
	}
	private void LogOrderExpectedTEUChange(OrderState orderState, int oldExpectedTEU, int newExpectedTEU)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1} {2}", GetType().Name + "." + method.Name, oldExpectedTEU, newExpectedTEU);
	}
	private void LogOrderReliabilityChange(OrderState orderState, float oldReliability, float newReliability)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1} {2}", GetType().Name + "." + method.Name, oldReliability, newReliability);
	}
	#endregion

	#region shipment listeners
	private void LogShipmentStarted(Shipment shipment)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, shipment);
	}
	private void LogShipmentCompleted(Shipment shipment)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, shipment);
	}
	private void LogShipmentDeparted(Shipment shipment, Location from, Location to)
	{
		var method = MethodInfo.GetCurrentMethod();
		// The from and to locations follow the shipment in the line.
		Debug.LogFormat("{0}: {1} {2} {3}", GetType().Name + "." + method.Name, shipment, from, to);
	}
	private void LogShipmentArrived(Shipment shipment, Location from, Location to)
	{
		var method = MethodInfo.GetCurrentMethod();
		// The day comes from the GameClock singleton at the moment the event is handled, not from
		// the event. "on time" negates shipment.IsTooLate, so it prints True when the shipment is
		// not too late.
		Debug.LogFormat("{0}: {1} {2} {3} {4}, on time: {5}", GetType().Name + "." + method.Name, shipment, from, to, SingletonBehaviour<GameClock>.Get().Date.day, !shipment.IsTooLate);
	}
	private void LogShipmentInsuranceTriggered(ContractState contract, IncidentState incidentState, Shipment shipment)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1} {2} {3}", GetType().Name + "." + method.Name, contract, incidentState, shipment);
	}
	private void LogShipmentTruckingTriggered(ContractState contract, IncidentState incidentState, Shipment shipment)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1} {2} {3}", GetType().Name + "." + method.Name, contract, incidentState, shipment);
	}
	private void LogShipmentDelayedA(ContractState contract, IncidentState incidentState, Shipment shipment, int daysDelay)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1} {2} {3} {4}", GetType().Name + "." + method.Name, contract, incidentState, shipment, daysDelay);
	}
	private void LogShipmentDelayedB(ContractState contract, IncidentState incidentState, Shipment shipment)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1} {2} {3}", GetType().Name + "." + method.Name, contract, incidentState, shipment);
	}
	#endregion

	#region incident listeners
	private void LogIncidentStarted(IncidentState incident)
	{
		var method = MethodInfo.GetCurrentMethod();
		// ToString() is called explicitly, so a null incident throws NullReferenceException here.
		// Passing the object itself would print an empty string instead.
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, incident.ToString());
	}
	private void LogIncidentEnded(IncidentState incident)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, incident.ToString());
	}
	private void LogNewsItemAvailable(NewsItem item)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1}", GetType().Name + "." + method.Name, item.ToString());
	}
	private void LogStatusUpdateAvailable(StatusUpdateState update)
	{
		var method = MethodInfo.GetCurrentMethod();
		// Title and body are read with false passed to both getters. The provider name from
		// update.StatusUpdate.Provider follows " -".
		Debug.LogFormat("{0}: {1} {2} -{3}", GetType().Name + "." + method.Name, update.GetUpdateTitle(false), update.GetUpdateBody(false), update.StatusUpdate.Provider.name);
	}
	#endregion

	#region score listeners
	private void LogCostChanged(int oldCost, int newCost)
	{
		var method = MethodInfo.GetCurrentMethod();
		// Uses "old => new": a cost change from 100 to 80 prints "GameEventLogger.LogCostChanged:
		// 100 => 80".
		Debug.LogFormat("{0}: {1} => {2}", GetType().Name + "." + method.Name, oldCost, newCost);
	}
	private void LogCO2Changed(int oldCO2, int newCO2)
	{
		var method = MethodInfo.GetCurrentMethod();
		Debug.LogFormat("{0}: {1} => {2}", GetType().Name + "." + method.Name, oldCO2, newCO2);
	}
	private void LogWorkloadChanged(float oldWorkload, float newWorkload)
	{
		var method = MethodInfo.GetCurrentMethod();
		// Workload values are floats and print with their default string form.
		Debug.LogFormat("{0}: {1} => {2}", GetType().Name + "." + method.Name, oldWorkload, newWorkload);
	}
	private void LogProductReliabilityChanged(ProductType productType, float oldReliability, float newReliability)
	{
		var method = MethodInfo.GetCurrentMethod();
		// The product type comes before the values, for example "HighPriority = 0.9 => 0.8".
		Debug.LogFormat("{0}: {1} = {2} => {3}", GetType().Name + "." + method.Name, productType, oldReliability, newReliability);
	}
	#endregion
}
