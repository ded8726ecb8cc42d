/*
 * Simulation actions tied to a Date, each run by calling Execute with a GameSimulation. DateTask
 * orders tasks by date through CompareTo and by default only logs itself. Each subclass changes
 * simulation state or the order, incident, provider or status update it was built with, then
 * raises the matching event if a handler is attached. Tasks keep the state objects passed to their
 * constructors, so Execute works on those same instances. OrderDeactivateTask can move its own
 * date forward and re-add itself through AddDateTask, so that task may run more than once.
 */
using UnityEngine;
using System;

#region Tasks

/// <summary>
/// Tasks are comparable by date so they can be ordered; two tasks on the same date compare as
/// equal.
/// </summary>
public class DateTask : System.IComparable
{
	public DateTask(Date date)
	{
		this.date = date;
	}

	/// <summary>
	/// The protected setter lets a subclass move a task to a later date, as OrderDeactivateTask
	/// does before re-adding itself.
	/// </summary>
	public Date date { get; protected set; }

	public virtual void Execute(GameSimulation simulation)
	{
		Debug.Log(this);
	}

	public int CompareTo(System.Object obj)
	{
		if (obj is DateTask)
		{
			// Delegates to Date.CompareTo, which flattens each date to a single day count.
			return this.date.CompareTo(((DateTask)obj).date);
		}

		return -1; // obj is not a DateTask, so it's in the future
	}
}

public class AddProviderTask : DateTask
{
	public ProviderState providerState;

	public AddProviderTask(Date date, ProviderState providerState) : base(date) {
		this.providerState = providerState;
	}

	public override void Execute(GameSimulation simulation)
	{
		// The provider is registered before the event fires, so handlers can already find it in
		// the simulation state.
		simulation.State.RegisterProvider(providerState);

		if(simulation.Events.onProviderAdded != null) {
			simulation.Events.onProviderAdded(providerState);
		}
	}
}

public class IncidentStartTask : DateTask
{
	public IncidentState incidentState;

	public IncidentStartTask(Date date, IncidentState incidentState) : base(date) {
		this.incidentState = incidentState;
	}

	public override void Execute(GameSimulation simulation)
	{
		// Registration comes before activation and the event, so handlers see an incident that is
		// both registered and active.
		simulation.State.RegisterIncident(incidentState);

		// activate the incident in the incident state
		incidentState.MarkIncidentActive();

		if (simulation.Events.onIncidentStarted != null)
			simulation.Events.onIncidentStarted(incidentState);
	}
}

public class IncidentEndTask : DateTask
{
	public IncidentState incidentState;

	public IncidentEndTask(Date date, IncidentState incidentState) : base(date) {
		this.incidentState = incidentState;
	}

	public override void Execute(GameSimulation simulation)
	{
		// The incident is removed and marked ended before onIncidentEnded, so handlers see its
		// final state.
		simulation.State.UnregisterIncident(incidentState);
		incidentState.MarkIncidentEnded();

		if (simulation.Events.onIncidentEnded != null)
			simulation.Events.onIncidentEnded(incidentState);
	}
}

public class StatusUpdateStartTask : DateTask
{
	public StatusUpdate StatusUpdate { get; private set; }

	public StatusUpdateStartTask(Date date, StatusUpdate update) : base(date) {
		this.StatusUpdate = update;
	}

	public override void Execute(GameSimulation simulation)
	{
		simulation.State.RegisterStatusUpdate(StatusUpdate);
	}
}

public class StatusUpdateEndTask : DateTask
{
	public StatusUpdate StatusUpdate { get; private set; }

	public StatusUpdateEndTask(Date date, StatusUpdate update) : base(date) {
		this.StatusUpdate = update;
	}

	public override void Execute(GameSimulation simulation)
	{
		// A closing message is built only for an update that has started and whose template has
		// resolved text in the title or the body. The update is unregistered at the end in every
		// case.
		if (simulation.State.HasStatusUpdateStarted(StatusUpdate))
		{
			if (StatusUpdate.Template.incidentResolvedBody.Length > 0 || StatusUpdate.Template.incidentResolvedTitle.Length > 0)
			{
				IncidentState incident = simulation.State.GetIncidentByID(StatusUpdate.Template.incidentID);
				// The closing state is dated by the clock's current date rather than by this
				// task's date.
				StatusUpdateState closingUpdateState = new StatusUpdateState(StatusUpdate, incident, StatusUpdateType.ClosingMessage, simulation.Clock.Date);

				// merge affected contracts of all linked updates
				foreach(StatusUpdateState state in StatusUpdate.updateStates) {
					foreach(ContractState c in state.AffectedContracts) {
						closingUpdateState.AffectedContracts.Add(c);
					}
				}

				Provider provider = closingUpdateState.StatusUpdate.Provider;
				ProviderState providerState = simulation.State.GetProviderStateByProvider(provider);
				// Storing it on the provider lets GetStatusUpdatesForContract return it for each
				// merged contract.
				providerState.AddStatusUpdate(closingUpdateState);

				// Fire StatusUpdateEvent.ClosingMessage
				if (providerState.Provider.communicationLevelEnum != CommunicationLevel.Manual && SingletonBehaviour<GameEvents>.Get().onStatusUpdateAvailable != null)
				{
					// This runs only when the provider's communication level is not Manual and a
					// listener exists. The closing update is then marked retrieved today and sent
					// through the GameEvents singleton rather than simulation.Events.
					closingUpdateState.MarkAsRetrieved(simulation.Clock.Date.week, simulation.Clock.Date.day);
					SingletonBehaviour<GameEvents>.Get().onStatusUpdateAvailable(closingUpdateState);
				}
			}
		}

		// This runs even when no closing message was made, so the update leaves the simulation
		// state either way.
		simulation.State.UnregisterStatusUpdate(StatusUpdate);
	}
}

public class OrderActivateTask : DateTask
{
	private OrderState orderState;

	public OrderActivateTask(Date date, OrderState orderState) : base(date) {
		this.orderState = orderState;
	}

	public override void Execute(GameSimulation simulation)
	{
		orderState.MarkOrderActive();

		if (simulation.Events.onOrderActivated != null) {
			simulation.Events.onOrderActivated(orderState);
		}
	}
}

public class OrderAnnounceTask : DateTask
{
	private OrderState orderState;

	public OrderAnnounceTask(Date date, OrderState orderState) : base(date) {
		this.orderState = orderState;
	}

	public override void Execute(GameSimulation simulation)
	{
		orderState.MarkOrderAnnounced();
		if (simulation.Events.onOrderAnnounced != null) {
			simulation.Events.onOrderAnnounced(orderState);
		}
	}
}

public class OrderDeactivateTask : DateTask
{
	private OrderState orderState;
	private bool deactivated;

	public OrderDeactivateTask(Date date, OrderState orderState) : base(date) {
		this.orderState = orderState;
	}

	public override void Execute(GameSimulation simulation)
	{
		// The order counts as complete once arrived TEU reaches the expected TEU. For example, 10
		// of 10 completes, while 9 of 10 marks the order late and retries.
		if(orderState.ArrivedTEU >= orderState.ExpectedTEU)  // if order completed in time
		{
			orderState.MarkOrderCompleted();
			if (simulation.Events.onOrderCompleted != null) {
				simulation.Events.onOrderCompleted(orderState);
			}
			
			simulation.State.UnregisterOrder(orderState);
		}
		else  // if order not completed before due date
		{
			orderState.MarkOrderTooLate();
			date = simulation.Clock.GetNextDay(); // execute this task again the next day, after late shipments completed
			// Re-adding this same instance keeps the deactivated flag, so the check repeats daily
			// until enough TEU have arrived.
			simulation.AddDateTask(this);
		}

		// The flag makes onOrderDeactivated fire only once, on whichever run first finds a handler
		// attached, whether the order completed or was late.
		if (simulation.Events.onOrderDeactivated != null && !deactivated)
		{
			simulation.Events.onOrderDeactivated(orderState);
			deactivated = true;
		}
	}
}

public class NewsItemTask : DateTask
{
	public NewsItem NewsItem { get; private set; }

	public NewsItemTask(Date date, NewsItem newsItem) : base(date) {
		this.NewsItem = newsItem;
	}

	public override void Execute(GameSimulation simulation) {
		if (simulation.Events.onNewsItemAvailable != null)
			simulation.Events.onNewsItemAvailable(NewsItem);
	}
}

public class RoundEndTask : DateTask
{
	public RoundEndTask(Date date) : base(date) {
		
	}

	public override void Execute(GameSimulation simulation)
	{
		// The task holds no state beyond its date and only hands control to the simulation.
		simulation.EndRound();
	}
}

#endregion
