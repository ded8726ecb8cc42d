/*
 * Runs the day-by-day shipping simulation. The clock's day-start, evening-start and day-end events
 * drive fixed sequences of steps over the registered shipments and orders. Each order produces a
 * shipment on its weekday. A shipment picks a contract and a transport mode and takes several day
 * parts to reach its next node, with incidents able to block it, delay it or force trucking.
 * Costs, CO2, late and arrived TEU, insurance refunds and reliability are pushed into the scoring
 * and order state. Each change is broadcast through the shared events object and recorded in the
 * logged-event singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSimulation : MonoBehaviour
{
    /// <summary>
    /// Serialized references that Awake fills in through AlvaBex.FindObjectIfNull; every simulation
    /// step reads or writes through these four.
    /// </summary>
    [SerializeField] private GameClock clock;
    [SerializeField] private GameState state;
    [SerializeField] private GameEvents events;
    [SerializeField] private GameScoring scoring;

    /// <summary>
    /// Holds the CEO interventions and workload time scale; StartWorkload and
    /// GetInterventionForProductType read it, so SetScenario must run before either is used.
    /// </summary>
    private Scenario scenario;

    public GameClock Clock { get => clock; private set => clock = value; }
    public GameState State { get => state; private set => state = value; }
    public GameEvents Events { get => events; private set => events = value; }
    public GameScoring Scoring { get => scoring; private set => scoring = value; }
    /// <summary>
    /// Product whose workload grows each frame while counting is on; each StartWorkload call
    /// overwrites it with the product passed in.
    /// </summary>
    public ProductType workloadTargetProduct;
    /// <summary>
    /// Count of outstanding StartWorkload calls not yet matched by StopWorkload; workload counting
    /// stays on while it is above zero.
    /// </summary>
    private int countWorkloadRequests;
    public bool IsCountingWorkload { get => countWorkloadRequests > 0; }

    /// <summary>
    /// Set once by EndRound; afterwards EndRound, StartWorkload and StopWorkload return at once and
    /// the cheat key no longer fires.
    /// </summary>
    bool roundEnded = false;

    /// <summary>
    /// Last reliability value announced for each product type, so UpdateReliability only raises an
    /// event when the value has moved; every product starts at 0.5.
    /// </summary>
    Dictionary<ProductType, float> announcedReliabilites = new Dictionary<ProductType, float>();

    /// <summary>
    /// Kept sorted by AddDateTask so TriggerTasks only has to look at the front of the list.
    /// </summary>
    private readonly List<DateTask> dateTasks = new List<DateTask>();

    /// <summary>
    /// Seeds the reliability baseline, resolves the component references and subscribes the three
    /// clock phases, which are the entry points of the whole simulation.
    /// </summary>
    void Awake() {
        // Each product type gets an entry here, so the indexer in UpdateReliability can read any
        // product type without a missing-key error.
        foreach (ProductType productType in EnumUtils.List<ProductType>())
        {
            announcedReliabilites.Add(productType, 0.5f);
        }

        clock = AlvaBex.FindObjectIfNull(clock);
        state = AlvaBex.FindObjectIfNull(state);
        events = AlvaBex.FindObjectIfNull(events);
        scoring = AlvaBex.FindObjectIfNull(scoring);

        // Subscribing here means the day handlers run once per phase for the lifetime of this
        // component; nothing in this class unsubscribes.
        events.onDayStarted += DayStarted;
        events.onEveningStarted += EveningStarted;
        events.onDayEnded += DayEnded;
    }

    /// <summary>
    /// Per-frame work: the cheat shortcut and the continuous workload accumulation.
    /// </summary>
    private void Update()
    {
        if (CheatManager.cheatsEnabled)
        {
            // Cheat! Assume finished!
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyUp(KeyCode.E) && !roundEnded)
            {
                // With cheats enabled, holding Left Control and releasing E ends the round
                // immediately, at most once because of the roundEnded guard.
                EndRound();
            }
        }

        // Workload grows by the frame time, so one real second of counting adds one unit of
        // workload to the target product.
        if (IsCountingWorkload)
        {
            float oldWorkload = scoring.Workload;
            scoring.IncreaseWorkload(workloadTargetProduct, Time.deltaTime);
            float newWorkload = scoring.Workload;

            // Listeners receive the totals from before and after this frame's increase.
            if (events.onWorkloadChanged != null)
                events.onWorkloadChanged(oldWorkload, newWorkload);
        }
    }

    /// <summary>
    /// Stores the scenario used for CEO interventions and the workload time scale.
    /// </summary>
    public void SetScenario(Scenario scenario)
    {
        this.scenario = scenario;
    }

    /// <summary>
    /// Adds a task to run once the simulation date reaches the task's date.
    /// </summary>
    public void AddDateTask(DateTask task)
    {
        dateTasks.Add(task);
        // Re-sorting after every insert keeps the list ordered by DateTask's own comparison, which
        // TriggerTasks relies on to find the earliest due task at index 0.
        dateTasks.Sort();
    }

    /// <summary>
    /// Morning phase. Insurance and CEO checks run before any shipment moves, then scheduled tasks
    /// run, then new shipments are created and any shipment at rest is sent on its next leg.
    /// </summary>
    public void DayStarted(Date date)
    {
        bool bIsEvening = false;

        // Runs first, against the ContractAgreedDate values set by earlier departures, so a refund
        // is decided before today's launches can overwrite those fields.
        CheckShipmentInsurance(date, bIsEvening);
        CheckCEOMessages(date, bIsEvening);
        TriggerTasks(date, bIsEvening);
        // Generation comes before launching so a shipment created today at the port can depart in
        // the same morning.
        GenerateShipments(date, bIsEvening);
        LaunchShipments(date, bIsEvening);

        CheckRoundEnd(date, bIsEvening);
    }

    /// <summary>
    /// Evening phase. Travelling shipments advance one day part and arrivals are finalized; the
    /// task and generation steps return early here, so only launching does work after that.
    /// </summary>
    public void EveningStarted(Date date)
    {
        bool bIsEvening = true;

        // Passes false although this is the evening; AdvanceShipments only uses the flag for
        // logging, and FinalizeShipments does not read it.
        AdvanceShipments(date, !bIsEvening);
        FinalizeShipments(date, !bIsEvening);

        // Both calls below return immediately because the flag is true; tasks and new shipments
        // only happen in the morning.
        TriggerTasks(date, bIsEvening);
        GenerateShipments(date, bIsEvening);
        LaunchShipments(date, bIsEvening);

        CheckRoundEnd(date, bIsEvening);
    }

    /// <summary>
    /// End of day: a second advance, then intervention rescues for stranded shipments, finalization
    /// and the daily reliability update.
    /// </summary>
    public void DayEnded(Date date)
    {
        bool bIsEvening = true;

        AdvanceShipments(date, bIsEvening);
        // Runs before FinalizeShipments so a shipment moved to the destination by an intervention
        // is completed in this same step.
        CheckStaleShipments(date);
        FinalizeShipments(date, bIsEvening);

        // Reliability is updated after finalization so TEU that arrived today are already counted.
        UpdateReliability(date);
    }

    /// <summary>
    /// Executes every queued task whose date has been reached, earliest first, passing this
    /// simulation to each task.
    /// </summary>
    void TriggerTasks(Date date, bool bIsEvening)
    {
        // Tasks only fire in the morning phase.
        if (bIsEvening)
        {
            return;
        }

        // Since the list is sorted, the loop can stop at the first task that is still in the
        // future. A task dated earlier than today is also run, so late-added past tasks fire on
        // the next morning.
        while (dateTasks.Count > 0 && date.CompareTo(dateTasks[0].date) >= 0)
        {
            var task = dateTasks.Shift();
            task.Execute(this);
        }
    }

    /// <summary>
    /// Creates one shipment for each active order whose availability weekday is today and places it
    /// at the port.
    /// </summary>
    void GenerateShipments(Date date, bool bIsEvening)
    {
        if (bIsEvening)
        {
            return;
        }

        foreach (OrderState orderState in State.GetOrderStates())
        {
            if (orderState.Status != OrderStatus.Active)
                continue;

            // Orders are weekly, so matching the weekday alone gives one shipment per order per
            // week.
            if (orderState.Order.dayAvailableEnum != date.day)
                continue;

            int numTeu = orderState.Order.weeklyTEU;
            // The shipment carries the order's full weekly TEU and is stamped with the current
            // clock week, which FinalizeShipments later uses to compute its deadline.
            var shipment = new Shipment(orderState, numTeu, clock.Date.week);
            // Post-increment: the shipment gets the counter's current value and the order's
            // counter moves on. An order whose counter is 0 numbers its shipments 0, 1, 2 in
            // successive weeks.
            shipment.generatedID_InOrder = orderState.NextWithinOrderShipmentID++;

            State.RegisterShipment(shipment);

            // Location is set after registration, with NextLocation left unset, so LaunchShipments
            // treats the new shipment as waiting at the port.
            shipment.Location = Location.Port;
            if (events.onShipmentSpawned != null)
                events.onShipmentSpawned(shipment);

            SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_ShipmentCreated(shipment));
        }
    }

    /// <summary>
    /// Finds the contract that should carry a shipment from where it is now. Returns null when no
    /// active contract for the shipment's order applies.
    /// </summary>
    private ContractState FindContractForShipment(Shipment shipment, Date date)
    {
        // Contracts are checked in the order GetContracts yields them, and the first one that
        // applies wins.
        foreach (ContractState contractState in shipment.OrderState.GetContracts())
        {
            if (shipment.Order != contractState.Order)
                continue;

            if (contractState.Status != ContractStatus.Active)
                continue;

            // Regular case, a shipment spawns at the departure node.
            if (contractState.Provider.nodeDepartureEnum == shipment.Location
            && contractState.DepartureDay == date.day)
            {
                return contractState;
            }

            // Special case, a shipment re-spawns at the intermediate node.
            if (contractState.Provider.nodeIntermediateEnum == shipment.Location
            && contractState.IsOptionChecked(ContractOption.IncludingLastMile))
            {
                // At the intermediate node no departure-day check is made, so a last-mile contract
                // picks the shipment up on any day.
                return contractState;
            }
        }

        // Null tells LaunchShipments to leave the shipment waiting or fall back to its initial
        // contract.
        return null;
    }

    /// <summary>
    /// Chooses the transport mode for the next leg from the contract schedule's weighted options.
    /// Options blocked by an active incident are avoided when any option is left. Blocked options
    /// that were skipped are appended to avoidedModalities, which the caller reads as the signal
    /// that an incident was dodged.
    /// </summary>
    Modality PickModalityForShipment(Shipment shipment, ContractState contract, HashSet<IncidentState> activeIncidents, List<Modality> avoidedModalities)
    {
        if (contract.Schedule.simulationOptions.Count == 0)
        {
            return Modality.Truck;  // Default to truck
        }

        // The leg to the final destination is always by truck, whatever the schedule lists.
        if (shipment.NextLocation == Location.Desti)
        {
            return Modality.Truck;  // Per balancing, last mile doesn't have any options.
        }

        // A single option is taken even if an incident blocks it, and avoidedModalities stays
        // empty.
        if (contract.Schedule.simulationOptions.Count == 1)
        {
            return contract.Schedule.simulationOptions[0].modalityEnum;     // If there's only one option, we have to use it.
        }

        var unblockedOptions = new List<Modality>();
        var unblockedWeights = new List<int>();
        var blockedOptions = new List<Modality>();
        var blockedWeights = new List<int>();

        // An option counts as blocked if any one of the incidents on this route affects the
        // provider, this edge and that mode.
        foreach (ScheduleModality modality in contract.Schedule.simulationOptions)
        {
            bool bIsBlocked = false;
            foreach (IncidentState incident in activeIncidents)
            {
                if (incident.Incident.AffectsProviderRouteAndModality(contract.Provider, shipment.Location, shipment.NextLocation, modality.modalityEnum))
                {
                    bIsBlocked = true;
                    break;
                }
            }

            if (!bIsBlocked)
            {
                unblockedOptions.Add(modality.modalityEnum);
                unblockedWeights.Add(modality.weight);
            } else
            {
                blockedOptions.Add(modality.modalityEnum);
                blockedWeights.Add(modality.weight);
            }
        }

        // Only when at least one option is free are the blocked ones reported as avoided; if all
        // are blocked, the pick falls back to the blocked list and nothing counts as avoided.
        if (unblockedOptions.Count > 0)
        {
            // This list is only non-empty when the schedule mixed blocked and free options, which
            // is the condition LaunchShipments uses for a dodged incident.
            avoidedModalities.AddRange(blockedOptions);
            // The seed depends only on the clock date, so every shipment choosing on the same day
            // draws with the same seed. For example, a day enum value of 3 in week 2 gives 3^2 =
            // 9.
            int seed = Mathf.RoundToInt(Mathf.Pow((int)clock.Date.day, clock.Date.week));
            int index = AlvaBex.GetRandomWeightedIndex(unblockedWeights, seed);
            return unblockedOptions[index];
        }
        else
        {
            // Same seed formula as the unblocked branch, applied to the blocked weights instead.
            int seed = Mathf.RoundToInt(Mathf.Pow((int)clock.Date.day, clock.Date.week));
            int index = AlvaBex.GetRandomWeightedIndex(blockedWeights, seed);
            return blockedOptions[index];
        }
    }

    /// <summary>
    /// Returns the first scenario intervention configured for the product type, or null if the
    /// product has none. In that case CheckStaleShipments leaves its shipments where they are.
    /// </summary>
    CEOIntervention GetInterventionForProductType(ProductType productType)
    {
        foreach (CEOIntervention intervention in scenario.ceoInterventions)
        {
            if (intervention.productTypeEnum == productType)
                return intervention;
        }

        return null;
    }

    /// <summary>
    /// Sends every shipment that is at rest on its next leg. For each one it binds a contract, sets
    /// the target node, picks a mode around incidents and handles trucking or delay. It then builds
    /// the opening status update, sets how many day parts the leg takes, and charges cost,
    /// insurance terms and CO2.
    /// </summary>
    void LaunchShipments(Date date, bool bIsEvening)
    {
        foreach (Shipment shipment in State.GetShipments())
        {
            if (shipment.IsCompleted)
                continue;

            // A shipment that already has a next location is still travelling; AdvanceShipments
            // handles it.
            if (shipment.NextLocation != Location.None)
                continue;

            // Null falls back to the initial contract only for last-mile contracts, letting a
            // shipment finish its door-to-door leg even if that contract is no longer active.
            var contract = FindContractForShipment(shipment, date);
            if (contract == null)
            {
                // Without a last-mile initial contract, the shipment stays at rest; at North or
                // South, CheckStaleShipments can later move it by intervention.
                if (shipment.InitialContract == null || !shipment.InitialContract.IsOptionChecked(ContractOption.IncludingLastMile))
                {
                    continue;
                }
                else
                {
                    Debug.Log("Reverting to initial contract, despite it being stopped: " + shipment.InitialContract.Provider.name);
                    contract = shipment.InitialContract;
                }
            }

            shipment.Contract = contract;
            shipment.AllContracts.Add(contract);

            // The contract that takes a shipment out of the port is remembered as its initial
            // contract for the last-mile fallback above.
            if (shipment.Location == Location.Port)
                shipment.InitialContract = contract;

            // From the port the shipment heads to the provider's intermediate node if it has one,
            // otherwise straight to the provider's destination. From anywhere else the next stop
            // is the final destination.
            if (shipment.Location == Location.Port)
            {
                shipment.NextLocation = contract.Provider.nodeIntermediateEnum
                    != Location.None ? contract.Provider.nodeIntermediateEnum : contract.Provider.nodeDestinationEnum;
            }
            else
            {
                shipment.NextLocation = Location.Desti;
            }

            // Incidents on this provider and edge for any mode; these drive the mode choice and
            // the dodged-incident logic below.
            HashSet<IncidentState> activeIncidents = state.FindIncidentAffectingProviderAndRoute(shipment.Contract.Provider, shipment.Location, shipment.NextLocation);
            List<Modality> avoidedModalities = new List<Modality>();
            shipment.Modality = PickModalityForShipment(shipment, contract, activeIncidents, avoidedModalities);

            // When the mode choice avoided a blocked option, one incident from the set is picked
            // so the player can still be told about the incident that was dodged.
            IncidentState fakeAvoidedIncident = activeIncidents.Count > 0 && avoidedModalities.Count > 0 ? activeIncidents.AsStack().Pop() : null;

            // The incident, if any, that hits the mode actually chosen; this one causes real
            // trucking or delay.
            IncidentState activeIncident = state.FindIncidentAffectingProviderRouteAndModality(shipment.Contract.Provider, shipment.Location, shipment.NextLocation, shipment.Modality);
            Incident incident = activeIncident != null ? activeIncident.Incident : null;

            // An incident on the chosen mode takes priority; otherwise the dodged incident is
            // used, so an opening update can exist even when the shipment travels unaffected.
            IncidentState triggeredIncident = activeIncident != null ? activeIncident : fakeAvoidedIncident;
            StatusUpdate triggeredUpdate = triggeredIncident != null ? state.GetUpdateFromProviderForIncident(contract.ProviderState, triggeredIncident.Incident) : null;
            StatusUpdateState openingStatusUpdateState = triggeredUpdate != null
                ? new StatusUpdateState(triggeredUpdate, triggeredIncident, StatusUpdateType.OpeningMessage, clock.Date) : null;

            if (activeIncident != null)
            {
                activeIncident.AffectedContracts.Add(contract);
            }
            if (openingStatusUpdateState != null)
            {
                openingStatusUpdateState.AffectedContracts.Add(contract);
            }

            // Marks the provider's update as started whether or not a status update state was
            // created from it.
            if (triggeredUpdate != null)
            {
                state.MarkStatusUpdateStarted(triggeredUpdate);
            }

            // Handle trucking within the door to door contract.
            bool bTruckingTriggered = activeIncident != null && avoidedModalities.Count == 0;

            // Only a hit without any avoided option is stored as LastIncident, which insurance
            // uses later to pick its message.
            if (bTruckingTriggered)
                shipment.LastIncident = activeIncident;


            // Logs that the shipment was rerouted around an incident, and records the chosen and
            // avoided modes on the opening update.
            if (avoidedModalities.Count > 0 && fakeAvoidedIncident != null)
            {
                if (openingStatusUpdateState != null)
                {
                    openingStatusUpdateState.Context.chosenModality = shipment.Modality;
                    openingStatusUpdateState.Context.avoidedModalities.AddRange(avoidedModalities);
                }
                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_SynchroTriggered(shipment, fakeAvoidedIncident));
            }

            // Travel days are read for the chosen mode before any forced switch to truck below, so
            // the day-part count uses this value.
            int daysUnderway = contract.Schedule.GetDaysUnderway(shipment.Location, shipment.NextLocation, shipment.Modality);

            int daysDelay = 0;
            // Re-checks that the found incident really affects this provider, edge and mode before
            // applying trucking or delay.
            if (activeIncident != null && activeIncident.Incident.AffectsProviderRouteAndModality(contract.Provider, shipment.Location, shipment.NextLocation, shipment.Modality))
            {
                // Notify the player, regardless of the resolution.
                if (openingStatusUpdateState != null)
                {
                    openingStatusUpdateState.Context.trafficBlocked = incident.blocksTraffic;
                }

                // With the trucking option, the shipment switches to truck instead of taking the
                // delay, and the player pays the option's extra per-TEU price.
                if (contract.IsOptionChecked(ContractOption.TruckingInCaseOfHindrance) && shipment.Modality != Modality.Truck)
                {
                    shipment.Modality = Modality.Truck;
                    shipment.IsTruckingTriggered = true;

                    int currentCost = contract.GetWeeklyCostPerTEU();
                    int optionCost = contract.Provider.GetOptionCostPerTEU(ContractOption.TruckingInCaseOfHindrance);

                    // Only the extra over the current price is charged, never a refund. For
                    // example, 2 TEU with an option price of 150 and a current price of 100 adds 2
                    // × 50 = 100.
                    int costDifference = shipment.NumTEU * Mathf.Max(optionCost - currentCost, 0);
                    int oldCost = scoring.Cost;
                    scoring.IncreaseCost(shipment.Order.productTypeEnum, costDifference);
                    if (events.onCostChanged != null)
                        events.onCostChanged(oldCost, scoring.Cost);
                    if (events.onShipmentTruckingTriggered != null)
                        events.onShipmentTruckingTriggered(contract, activeIncident, shipment);

                    SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_TruckingTriggered(shipment, activeIncident));

                    if (openingStatusUpdateState != null)
                    {
                        openingStatusUpdateState.Context.triggeredTrucking = true;
                    }
                }
                else
                {
                    // Without trucking, the incident's delay days are added to the trip.
                    daysDelay = activeIncident.Incident.daysDelay;
                }
            }

            if (openingStatusUpdateState != null)
            {
                // The shown delay compares the real travel time, using the final mode, with the
                // advertised time. Both include the last mile when the contract covers it and this
                // is not already the last leg.
                int actualDaysUnderway = contract.Schedule.GetDaysUnderway(shipment.Location, shipment.NextLocation, shipment.Modality);
                int expectedDaysUnderway = contract.Schedule.daysUnderwayToShow;
                // For example, 3 actual days plus 1 last-mile day plus a delay of 2 gives 6 days.
                // Expected is 3 plus 1 = 4, so the update shows a delay of 2.
                if (shipment.NextLocation != Location.Desti && contract.IsOptionChecked(ContractOption.IncludingLastMile))
                {
                    actualDaysUnderway += contract.Schedule.GetDaysUnderway(shipment.NextLocation, Location.Desti, Modality.Truck);
                    expectedDaysUnderway += contract.Provider.daysUnderwayLastMileToShow;
                }

                actualDaysUnderway += daysDelay;

                // Clamped at zero so an early arrival never shows a negative delay.
                int shownDaysDelay = Mathf.Max(0, actualDaysUnderway - expectedDaysUnderway);
                openingStatusUpdateState.Context.daysDelay = shownDaysDelay;

                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_StatusUpdateCreated(openingStatusUpdateState));

                // The player can get another update on the way if they have the option.
                var providerState = shipment.Contract.ProviderState;
                providerState.AddStatusUpdate(openingStatusUpdateState);
                // Providers whose communication level is not Manual push the update to the player
                // at once. For Manual providers the update is only stored on the provider state,
                // and nothing here broadcasts it.
                if (providerState.Provider.communicationLevelEnum != CommunicationLevel.Manual)
                {
                    if (events.onStatusUpdateAvailable != null)
                    {
                        openingStatusUpdateState.MarkAsRetrieved(clock.Date.week, clock.Date.day);
                        events.onStatusUpdateAvailable(openingStatusUpdateState);
                    }
                }
            }

            // Each day has two parts, and AdvanceShipments removes one per part. The leg needs 1
            // part, plus 1 when it is the last leg launched in the morning, plus 2 per travel day
            // and 2 per delay day.
            int numDayParts = 1;
            if (ArrivesInEvening(shipment.NextLocation) && !bIsEvening)
                numDayParts++;

            // For example, a morning launch toward the destination with 1 travel day and no delay
            // gives 1 + 1 + 2 = 4 parts, so it arrives at the evening start of the next day.
            numDayParts += 2 * daysUnderway;
            numDayParts += 2 * daysDelay;

            shipment.DayPartsRemainingTotal = numDayParts;
            shipment.DayPartsRemaining = numDayParts;
            // A traffic-blocking incident on the chosen mode leaves the shipment standing from the
            // start.
            shipment.IsMoving = activeIncident == null || !activeIncident.Incident.blocksTraffic;

            Debug.LogFormat("Evening = {0}, Edge = {1}-{2}, Days Underway/Delay/Parts = {3}/{4}/{5}", bIsEvening, shipment.Location, shipment.NextLocation, daysUnderway, daysDelay, numDayParts);

            if (Events.onShipmentDeparted != null)
                Events.onShipmentDeparted(shipment, shipment.Location, shipment.NextLocation);


            SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_ShipmentDeparted(shipment, shipment.Location, shipment.NextLocation));

            // Cost and insurance terms are applied only on the leg that leaves the provider's
            // departure node, once per contract trip, not at the intermediate hop.
            if (shipment.Location == contract.Provider.nodeDepartureEnum)
            {
                ApplyShipmentCost(shipment, contract);

                int totalDaysUnderwayForInsurance = contract.Schedule.daysUnderwayToShow;
                if (contract.IsOptionChecked(ContractOption.IncludingLastMile))
                {
                    totalDaysUnderwayForInsurance += contract.Provider.daysUnderwayLastMileToShow;
                }

                // The agreed arrival is the current date plus the advertised days, including the
                // last mile when the contract covers it; CheckShipmentInsurance compares against
                // this date.
                shipment.ContractAgreedDate = Date.AddDaysToDate(clock.Date, totalDaysUnderwayForInsurance);
                if (contract.IsOptionChecked(ContractOption.InsuranceAgainstLateArrival))
                {
                    int currentCost = contract.GetWeeklyCostPerTEU();
                    int optionCost = contract.Provider.GetOptionCostPerTEU(ContractOption.InsuranceAgainstLateArrival);
                    // The refundable amount is TEU × (current price − insurance option price),
                    // floored at zero. For example, 3 TEU at 120 with an option price of 100 gives
                    // 60.
                    int returnableCost = Mathf.Max(0, shipment.NumTEU * (currentCost - optionCost));
                    shipment.ContractAgreedLocation = contract.GetContractDestination();
                    shipment.ContractReturnableCost = returnableCost;
                }
                else
                {
                    shipment.ContractAgreedLocation = Location.None;
                    shipment.ContractReturnableCost = 0;
                }
            }

            // Only a real delay, not a trucking switch, raises the delayed event and log entry.
            if (daysDelay > 0)
            {
                if (Events.onShipmentDelayedA != null)
                    Events.onShipmentDelayedA(contract, activeIncident, shipment, daysDelay);

                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_ShipmentDelayed(shipment, activeIncident, daysDelay));
            }

            // CO2 is charged on every leg, using the final mode after any switch to truck.
            ApplyShipmentCO2(shipment, contract);
        }
    }

    /// <summary>
    /// Only legs ending at the final destination arrive in the evening; LaunchShipments adds one
    /// day part for those when they leave in the morning.
    /// </summary>
    bool ArrivesInEvening(Location destination)
    {
        switch (destination)
        {
            case Location.Port: return false;
            case Location.North: return false;
            case Location.South: return false;
            case Location.Desti: return true;
            default: return false;
        }
    }

    /// <summary>
    /// Moves every travelling shipment one day part forward, unless a blocking incident holds it.
    /// When the count reaches zero the shipment arrives, clearing its next location and contract so
    /// LaunchShipments picks it up again.
    /// </summary>
    void AdvanceShipments(Date date, bool bIsEvening)
    {
        foreach (Shipment shipment in State.GetShipments())
        {
            if (shipment.IsCompleted)
                continue;

            // Shipments at rest have nothing to advance.
            if (shipment.NextLocation == Location.None)
                continue;

            if (shipment.Contract == null)
                continue;

            IncidentState incidentState = State.FindIncidentAffectingProviderRouteAndModality(shipment.Contract.Provider, shipment.Location, shipment.NextLocation, shipment.Modality);
            Incident incident = incidentState != null ? incidentState.Incident : null;

            if (incident != null)
            {
                // A traffic-blocking incident freezes the shipment without using up a day part, so
                // the trip gets longer by the time it is held.
                if (incident.blocksTraffic)
                {
                    if (shipment.IsMoving)
                    {
                        shipment.IsMoving = false;
                        SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_ShipmentBlocked(shipment, incidentState));
                    }
                    // Fires on every blocked advance, unlike the block log entry, which is only
                    // written when the shipment goes from moving to stopped.
                    if (Events.onShipmentDelayedB != null)
                        Events.onShipmentDelayedB(shipment.Contract, incidentState, shipment);
                    continue;
                }
            }

            // Reached only when the shipment is not blocked, so it is marked moving again even if
            // it was stopped before.
            shipment.DayPartsRemaining--;
            Debug.LogFormat("Shipment parts remaining = {0}, Evening = {1}", shipment.DayPartsRemaining, bIsEvening);
            shipment.IsMoving = true;

            // Still underway; the shipment arrives only on the advance that brings the count to
            // zero.
            if (shipment.DayPartsRemaining > 0)
                continue;

            Location oldLoc = shipment.Location;
            shipment.Location = shipment.NextLocation;
            shipment.NextLocation = Location.None;

            // At an intermediate node the intervention deadline is set to Sunday of the following
            // week, which CheckStaleShipments checks.
            if (shipment.Location == Location.North || shipment.Location == Location.South)
            {
                shipment.interventionDate = new Date(date.week + 1, Weekday.Sunday);
            }

            if (Events.onShipmentArrived != null)
                Events.onShipmentArrived(shipment, oldLoc, shipment.Location);

            SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_ShipmentArrived(shipment, oldLoc, shipment.Location));

            // Clearing the contract marks the shipment as at rest, so the next launch must find a
            // contract for the next leg.
            shipment.Contract = null;
        }
    }

    /// <summary>
    /// Marks overdue shipments as late and completes those at the final destination, recording TEU
    /// on their order and unregistering them.
    /// </summary>
    void FinalizeShipments(Date date, bool bIsEvening)
    {
        foreach (Shipment shipment in State.GetShipments())
        {
            if (shipment.IsCompleted)
                continue;

            // Deadline is in the evening, so it's too late the following morning. A window that wraps
            // the week end is due in the week after.
            Date deadline = new Date(shipment.Week + (shipment.Order.dayExpectedEnum < shipment.Order.dayAvailableEnum ? 1 : 0), shipment.Order.dayExpectedEnum);
            // The check is by whole day. On the deadline date itself nothing happens, and from the
            // next morning on the shipment counts as late, once only because of IsTooLate. For
            // example, an order available on a later weekday than the one it is expected on, with
            // a shipment from week 4, is due on the expected weekday of week 5.
            if (date.CompareTo(deadline) > 0 && !shipment.IsTooLate)
            {
                shipment.MarkTooLate();

                if (Events.onShipmentTooLate != null)
                    Events.onShipmentTooLate(shipment);

                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_ShipmentTooLate(shipment));

                // Late TEU are recorded when the deadline passes, even if the shipment later
                // arrives; a late arrival is counted both as late and as arrived.
                shipment.OrderState.AddLateTEU(shipment.NumTEU);
            }

            // Check if we arrived at our destination.
            if (shipment.Location == Location.Desti)
            {
                // Arrival is checked after lateness, so a shipment reaching the destination after
                // its deadline is marked late first and then completed.
                shipment.OrderState.AddArrivedTEU(shipment.NumTEU);
                shipment.MarkCompleted();
                if (Events.onShipmentCompleted != null)
                    Events.onShipmentCompleted(shipment);

                State.UnregisterShipment(shipment);
                continue;
            }
        }
    }

    /// <summary>
    /// Fills the intervention text placeholders: {NUM_TEU} becomes the TEU count, {LOCATION} the
    /// enum name of the location and {CR} a newline. For example, "{NUM_TEU} TEU at {LOCATION}"
    /// with 4 and North gives "4 TEU at North".
    /// </summary>
    string ConstructInterventionMessage(string format, int numTEU, Location location)
    {
        string str = format;
        str = str.Replace("{NUM_TEU}", numTEU.ToString());
        str = str.Replace("{LOCATION}", location.ToString());
        str = str.Replace("{CR}", "\n");
        return str;
    }

    /// <summary>
    /// Rescues shipments stranded at an intermediate node. Once their intervention date arrives,
    /// they jump straight to the destination and a cost and CO2 penalty plus a CEO message are
    /// applied.
    /// </summary>
    void CheckStaleShipments(Date date)
    {
        foreach (Shipment shipment in State.GetShipments())
        {
            if (shipment.IsCompleted)
                continue;

            // Only the two intermediate nodes qualify; AdvanceShipments sets interventionDate when
            // a shipment arrives at either.
            if (shipment.Location != Location.North && shipment.Location != Location.South)
                continue;

            if (shipment.NextLocation != Location.None)
                continue;

            // A shipment at rest with no contract is one that LaunchShipments could not send on.
            if (shipment.Contract != null)
                continue;

            var intervention = GetInterventionForProductType(shipment.Order.productTypeEnum);
            if (intervention == null)
                continue;

            // The jump happens on or after the Sunday of the week after arrival. DayEnded runs
            // this before FinalizeShipments, so the shipment is completed the same evening.
            if (date.CompareTo(shipment.interventionDate) >= 0)
            {
                // Check if we arrived at our destination due to an intervention.
                shipment.NextLocation = Location.Desti;
                if (Events.onShipmentDeparted != null)
                    Events.onShipmentDeparted(shipment, shipment.Location, shipment.NextLocation);

                // Intervention moves them to the destination with a big score penalty.
                Location oldLoc = shipment.Location;
                // The departed and arrived events both fire in this one step, with no travel time
                // in between.
                shipment.Location = Location.Desti;
                shipment.NextLocation = Location.None;
                if (Events.onShipmentArrived != null)
                    Events.onShipmentArrived(shipment, oldLoc, Location.Desti);

                // Apply score penalty.
                int oldCost = scoring.Cost;
                int oldCO2 = scoring.CO2;

                // The penalty is charged once per shipment, not per TEU, from the product's
                // intervention settings.
                scoring.IncreaseCost(shipment.Order.productTypeEnum, intervention.cost);
                scoring.IncreaseCO2(shipment.Order.productTypeEnum, intervention.CO2);

                if (events.onCostChanged != null)
                    events.onCostChanged.Invoke(oldCost, scoring.Cost);

                if (events.onCO2Changed != null)
                    events.onCO2Changed.Invoke(oldCO2, scoring.CO2);


                // Apply CEO message
                CEOMessage ceoMessage = new CEOMessage();
                ceoMessage.productType = shipment.Order.productType;
                ceoMessage.productTypeEnum = shipment.Order.productTypeEnum;
                ceoMessage.title = ConstructInterventionMessage(intervention.title, shipment.NumTEU, oldLoc);
                ceoMessage.message = ConstructInterventionMessage(intervention.message, shipment.NumTEU, oldLoc);
                // -1 for the ID and the TEU threshold sets this message apart from the scenario's
                // threshold-driven CEO messages.
                ceoMessage.generatedID = -1;
                ceoMessage.missingTEUThreshold = -1;

                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_CEOIntervention(intervention, oldLoc, shipment.NumTEU));

                // Marked retrieved at once and handed straight to listeners, so CheckCEOMessages
                // will not process it.
                CEOMessageState ceoMessageState = new CEOMessageState(ceoMessage);
                ceoMessageState.MarkAsRetrieved(clock.Date.week, clock.Date.day);
                if (events.onCEOMessageAvailable != null)
                    events.onCEOMessageAvailable(ceoMessageState);
            }
        }
    }

    /// <summary>
    /// Refunds the insured amount once for a shipment whose contract has late-arrival insurance and
    /// that is past its agreed date without being at the agreed location. It also sends the player
    /// a status update when the provider has one.
    /// </summary>
    void CheckShipmentInsurance(Date date, bool bIsEvening)
    {
        foreach (Shipment shipment in State.GetShipments())
        {
            // Shipments at rest between legs have no contract and are skipped, so the refund can
            // only trigger while one is travelling under its contract.
            if (shipment.Contract == null)
                continue;

            if (shipment.IsCompleted)
                continue;

            // A shipment already at its agreed location arrived in time; no refund applies.
            if (shipment.Location == shipment.ContractAgreedLocation)
                continue;

            if (!shipment.Contract.IsOptionChecked(ContractOption.InsuranceAgainstLateArrival))
                continue;

            // Zero means there was nothing to refund or the refund was already paid.
            if (shipment.ContractReturnableCost <= 0)
                continue;

            // Captures whether the shipment arrived in the eve or during the day. Functionally the same.
            Date effectiveDate = shipment.ContractAgreedDate;

            // Strictly after the agreed date, so arriving on that date itself does not count as
            // late.
            if (date.CompareTo(effectiveDate) > 0)
            {
                int oldCost = scoring.Cost;
                int insuredAmount = shipment.ContractReturnableCost;
                scoring.DecreaseCost(shipment.Order.productTypeEnum, insuredAmount);

                // Mark it as triggered this shipment, so it doesn't happen again!
                shipment.ContractReturnableCost = 0;
                shipment.HasEverTriggeredInsurance = true;

                if (events.onCostChanged != null)
                    events.onCostChanged(oldCost, scoring.Cost);

                if (events.onShipmentInsuranceTriggered != null)
                {
                    events.onShipmentInsuranceTriggered(shipment.Contract, shipment.LastIncident, shipment);
                }

                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_InsuranceTriggered(shipment, shipment.LastIncident));

                // The player can get a message too!
                StatusUpdate triggeredUpdate = state.GetUpdateFromProviderForIncident(shipment.Contract.ProviderState, shipment.LastIncident != null ? shipment.LastIncident.Incident : null);
                // The update is looked up with the last incident that hit the shipment, or with no
                // incident if none was recorded.
                if (triggeredUpdate != null)
                {
                    StatusUpdateState statusUpdateState = new StatusUpdateState(triggeredUpdate, shipment.LastIncident, StatusUpdateType.InsuranceTriggered, clock.Date);
                    statusUpdateState.AffectedContracts.Add(shipment.Contract);
                    statusUpdateState.Context.triggeredInsurance = true;
                    statusUpdateState.Context.insuredAmount = insuredAmount;

                    SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_StatusUpdateCreated(statusUpdateState));

                    var providerState = shipment.Contract.ProviderState;
                    providerState.AddStatusUpdate(statusUpdateState);
                    // Unlike the opening update in LaunchShipments, this one is pushed whatever
                    // the provider's communication level.
                    if (events.onStatusUpdateAvailable != null)
                    {
                        statusUpdateState.MarkAsRetrieved(clock.Date.week, clock.Date.day);
                        events.onStatusUpdateAvailable(statusUpdateState);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each product type, releases every pending CEO message whose missing-TEU threshold is met
    /// by the TEU that orders of that product still owe.
    /// </summary>
    void CheckCEOMessages(Date date, bool bIsEvening)
    {
        foreach (ProductType productType in EnumUtils.GetValues<ProductType>())
        {
            var ceoMessageSet = state.GetCEOMessages();
            // Keeps only messages for this product that have not been released yet.
            ceoMessageSet.RemoveWhere((message) => message.IsRetrieved || message.CEOMessage.productTypeEnum != productType);
            if (ceoMessageSet.Count == 0)
                continue;

            // Active and too-late orders both count toward the shortfall; other statuses are
            // dropped.
            var orderStateSet = state.GetOrderStates();
            orderStateSet.RemoveWhere((orderState) => orderState.Order.productTypeEnum != productType
                || (orderState.Status != OrderStatus.Active && orderState.Status != OrderStatus.TooLate));
            int missingTEU = 0;
            foreach (OrderState orderState in orderStateSet)
            {
                // Each order adds what it still owes, never a negative amount. For example, orders
                // at 10 expected / 6 arrived and 4 / 5 add 4 + 0 = 4 missing TEU.
                missingTEU += Mathf.Max(orderState.ExpectedTEU - orderState.ArrivedTEU, 0);
            }

            foreach (CEOMessageState ceoMessageState in ceoMessageSet)
            {
                // With 4 missing, a message with threshold 3 is released and one with threshold 5
                // keeps waiting for a later morning.
                if (missingTEU < ceoMessageState.CEOMessage.missingTEUThreshold)
                    continue;

                ceoMessageState.MissingTEU = missingTEU;
                ceoMessageState.MarkAsRetrieved(clock.Date.week, clock.Date.day);

                SingletonBehaviour<LoggedEvents>.Get().AddEvent(new SimEvent_CEOMessageCreated(ceoMessageState));
                if (events.onCEOMessageAvailable != null)
                    events.onCEOMessageAvailable(ceoMessageState);
            }
        }
    }

    /// <summary>
    /// Begins or adds to workload counting for a product and speeds up the clock. Each call must be
    /// matched by a StopWorkload call.
    /// </summary>
    public void StartWorkload(ProductType productType)
    {
        if (roundEnded)
            return;

        workloadTargetProduct = productType;

        // The changed event fires only on the first outstanding request, so nested starts do not
        // repeat it.
        countWorkloadRequests++;
        if (countWorkloadRequests == 1)
        {
            if (events != null) // TLDR: it can be null during rewind.
                if (events.onCountingWorkloadChanged != null)
                    events.onCountingWorkloadChanged(true);
        }

        // The clock is set to the workload time scale on every call, which requires a scenario to
        // be set.
        clock.TimeScale = scenario.general.workloadTimeScale;
    }

    /// <summary>
    /// Releases one workload request; counting and the faster clock stop only when none are left.
    /// </summary>
    public void StopWorkload()
    {
        if (roundEnded)
            return;

        // Clamped at zero so an extra stop cannot push the count negative; two starts then one
        // stop still leave counting on.
        countWorkloadRequests = Mathf.Max(0, countWorkloadRequests - 1);
        if (countWorkloadRequests == 0)
        {
            if (events != null) // TLDR: it can be null during rewind.
                if (events.onCountingWorkloadChanged != null)
                    events.onCountingWorkloadChanged(false);
        }

        // Normal speed returns only after the last outstanding request is released.
        if (countWorkloadRequests == 0)
            clock.TimeScale = 1.0f;
    }

    /// <summary>
    /// Adds the contract's weekly cost to the product's score as one amount per shipment leg and
    /// logs it with the edge and mode; a zero or negative cost is ignored.
    /// </summary>
    void ApplyShipmentCost(Shipment shipment, ContractState contract)
    {
        // This is the whole weekly figure, not a per-TEU price multiplied by the shipment's TEU.
        int weeklyCost = contract.GetWeeklyCost();
        if (weeklyCost <= 0)
            return;

        ProductType productType = shipment.Order.productTypeEnum;

        int oldCost = scoring.Cost;
        scoring.IncreaseCost(productType, weeklyCost);

        if (events.onCostChanged != null)
            events.onCostChanged(oldCost, scoring.Cost);

        // Log the change!
        Modality modality = shipment.Modality;
        RouteEdge edge = RouteConversion.LocationsToEdge(shipment.Location, shipment.NextLocation);
        SingletonBehaviour<LoggedEvents>.Get().AddEvent(new ScoreChange_ContractCostApplied(contract, oldCost, scoring.Cost, modality, edge));
    }

    /// <summary>
    /// Adds CO2 for the leg about to be travelled, based on the provider's per-TEU usage for this
    /// edge and mode, and logs the change.
    /// </summary>
    void ApplyShipmentCO2(Shipment shipment, ContractState contract)
    {
        RouteEdge edge = RouteConversion.LocationsToEdge(shipment.Location, shipment.NextLocation);
        int CO2UsagePerTEU = contract.Provider.GetCO2Usage(edge, shipment.Modality);
        // For example, 3 TEU on an edge using 40 per TEU adds 120; a zero result adds nothing and
        // logs nothing.
        int totalChange = shipment.NumTEU * CO2UsagePerTEU;
        if (totalChange <= 0)
            return;

        ProductType productType = shipment.Order.productTypeEnum;

        int oldCO2 = scoring.CO2;
        scoring.IncreaseCO2(productType, totalChange);

        if (events.onCO2Changed != null)
            events.onCO2Changed.Invoke(oldCO2, scoring.CO2);

        // Log the change!
        Modality modality = shipment.Modality;
        SingletonBehaviour<LoggedEvents>.Get().AddEvent(new ScoreChange_ContractCO2Applied(contract, oldCO2, scoring.CO2, modality, edge));
    }

    /// <summary>
    /// At day end, adds the weekly TEU to each order that is due today and recomputes its
    /// reliability. Then it announces product-level reliability that has changed since the last
    /// announcement.
    /// </summary>
    void UpdateReliability(Date date)
    {
        foreach (OrderState orderState in State.GetOrderStates())
        {
            if (orderState.Status != OrderStatus.Active)
                continue;

            // A window that wraps the week end is first due in the week after activation.
            if (orderState.Order.dayExpectedEnum != date.day
                || (orderState.Order.dayExpectedEnum < orderState.Order.dayAvailableEnum && date.week == orderState.Order.weekActivate))
                continue;

            // Expected TEU grows on the due day, the same day FinalizeShipments uses as the
            // deadline, so each weekly shipment has a matching expected amount.
            orderState.AddExpectedTEU(orderState.Order.weeklyTEU);
            orderState.UpdateReliability();

            SingletonBehaviour<LoggedEvents>.Get().AddEvent(new ScoreChange_OrderReliabilityChanged(orderState));
        }

        // The announced values only update while a listener is attached, so the first announcement
        // after attaching compares against the last announced value or 0.5.
        if (events.onProductReliabilityChanged != null)
        {
            foreach (ProductType productType in EnumUtils.List<ProductType>())
            {
                float newVal = scoring.GetProductTypeReliability(productType);
                float lastVal = announcedReliabilites[productType];
                // NaN is skipped, and NaN would also never equal the stored value.
                if (newVal != lastVal && !float.IsNaN(newVal))
                {
                    events.onProductReliabilityChanged(productType, lastVal, newVal);

                    announcedReliabilites[productType] = newVal;

                    SingletonBehaviour<LoggedEvents>.Get().AddEvent(new ScoreChange_ProductReliabilityChanged(productType, lastVal, newVal));
                }
            }
        }
    }

    /// <summary>
    /// Finishes the round once: collects stats, notifies listeners, stops workload counting, pauses
    /// the clock and writes the event log.
    /// </summary>
    public void EndRound()
    {
        if (roundEnded)
            return;
        roundEnded = true;

        var roundStats = state.GetRoundStats(scoring);

        if (events.onRoundEnded != null)
            events.onRoundEnded(scenario, state, roundStats);

        // The count is zeroed directly, without the workload-changed event or a time-scale reset;
        // the clock is paused right after instead.
        countWorkloadRequests = 0;
        clock.PauseClock();

        SingletonBehaviour<LoggedEvents>.Get().SetRoundStats(roundStats);
        SingletonBehaviour<LoggedEvents>.Get().WriteToFile();
   }

    void CheckRoundEnd(Date date, bool bIsEvening)
    {
    }
}
