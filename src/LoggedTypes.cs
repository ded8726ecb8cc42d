/*
 * Defines the record that is serialized to the per-round JSON file, plus one event class per kind
 * of thing that gets logged. Game code builds an event by passing in domain objects, and its
 * constructor copies out IDs, numbers and display strings right away, so the event holds values
 * from that moment rather than live references. LoggedEvents.AddEvent then stamps the clock fields
 * and files the event into one of the three lists, based on which of the three base classes it
 * derives from. LoggedEvents.WriteToFile serializes the whole LoggedTypes with
 * TypeNameHandling.None, so the JSON carries no type metadata, and eventName is what tells one
 * record from another.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root object of the JSON output, held by LoggedEvents for the lifetime of the singleton.
/// SetScenario fills the header fields, SetRoundStats fills roundStats, and AddEvent appends to the
/// lists. WriteToFile clears only the three lists, so the header fields and roundStats carry over
/// until they are set again.
/// </summary>
[Serializable]
public class LoggedTypes
{
    /// <summary>
    /// Copied from SetScenario's argument. The file name, however, is built from
    /// ScenarioImporter.versionName, so the two are not guaranteed to match.
    /// </summary>
    public string versionName;
    /// <summary>
    /// Set to DateTime.Now in SetScenario. Its year, month and day name the output folder, and its
    /// date, hour and minute also form the front of both the .log and .json file names.
    /// </summary>
    public DateTime startSystemTime;

    public Scenario scenario;
    /// <summary>
    /// Assigned by SetRoundStats after the ProductType.None entry has been removed from
    /// productStats, so that key never appears in the serialized stats.
    /// </summary>
    public RoundStats roundStats;

    /// <summary>
    /// AddEvent uses Type.IsSubclassOf, which is strict. An instance whose exact type is
    /// BasePlayerActionEvent, BaseScoreChangeEvent or BaseSimulationEvent goes into none of these
    /// lists. Only a class derived from one of them does.
    /// </summary>
    public List<BaseLoggedEvent> playerActions = new List<BaseLoggedEvent>();
    /// <summary>
    /// Shipment events land here through two levels of inheritance. For example,
    /// SimEvent_ShipmentArrived derives from SimEvent_BaseShipmentEvent, which derives from
    /// BaseSimulationEvent, so IsSubclassOf(BaseSimulationEvent) returns true.
    /// </summary>
    public List<BaseLoggedEvent> simulationEvents = new List<BaseLoggedEvent>();
    public List<BaseLoggedEvent> scoreMutations = new List<BaseLoggedEvent>();
}

/// <summary>
/// Fields shared by every logged record. Only eventName is set here; the four timing fields stay at
/// their defaults until AddEvent fills them from the GameClock singleton.
/// </summary>
[Serializable]
public class BaseLoggedEvent
{
    public string eventName;
    /// <summary>
    /// Taken from GameClock.GetRealTime() when AddEvent runs, not when the event is constructed.
    /// </summary>
    public float realTime;
    public int simulationWeek;
    /// <summary>
    /// Both the enum and its ToString() text are stored. Without a string enum converter, Json.NET
    /// writes the enum as its number, so the name field keeps the output readable.
    /// </summary>
    public Weekday simulationWeekday;
    public string simulationWeekdayName;
    /// <summary>
    /// GetType() returns the runtime type even inside the base constructor. Constructing a
    /// SimEvent_ShipmentDeparted therefore sets eventName to "SimEvent_ShipmentDeparted", and every
    /// subclass gets its name without extra code.
    /// </summary>
    public BaseLoggedEvent() { eventName = GetType().Name; }
}

/// <summary>
/// The three empty base classes exist only as category markers; AddEvent tests against them to
/// choose playerActions, scoreMutations or simulationEvents.
/// </summary>
[Serializable]
public class BasePlayerActionEvent : BaseLoggedEvent
{
    public BasePlayerActionEvent() : base() { }
}
[Serializable]
public class BaseScoreChangeEvent : BaseLoggedEvent
{
    public BaseScoreChangeEvent() : base() { }
}
[Serializable]
public class BaseSimulationEvent : BaseLoggedEvent
{
    public BaseSimulationEvent() : base() { }
}

/// <summary>
/// Common parent for the shipment events. It adds no fields, and its subclasses are routed to
/// simulationEvents through BaseSimulationEvent.
/// </summary>
[Serializable]
public class SimEvent_BaseShipmentEvent : BaseSimulationEvent
{
    public SimEvent_BaseShipmentEvent() : base() { }
}

/// <summary>
/// Records the cost total before and after one contract's cost is applied for a given modality and
/// route edge; the change is newTotalCost minus oldTotalCost.
/// </summary>
[Serializable]
public class ScoreChange_ContractCostApplied : BaseScoreChangeEvent
{
    public string providerID;
    public int contractGeneratedID;
    public int oldTotalCost;
    public int newTotalCost;
    public Modality modality;
    public RouteEdge routeEdge;
    public string modalityName;
    public string routeEdgeName;

    public ScoreChange_ContractCostApplied(ContractState contract, int oldTotalCost, int newTotalCost, Modality modality, RouteEdge routeEdge) : base()
    {
        // Dereferences contract.Provider, so a contract without a provider throws here, before the
        // event ever reaches AddEvent.
        providerID = contract.Provider.ID;
        contractGeneratedID = contract.generatedID;
        this.oldTotalCost = oldTotalCost;
        this.newTotalCost = newTotalCost;
        this.modality = modality;
        this.routeEdge = routeEdge;
        // String copies of the enums are stored beside the enum values, for the same readability
        // reason as simulationWeekdayName.
        this.modalityName = modality.ToString();
        this.routeEdgeName = routeEdge.ToString();
    }
}

/// <summary>
/// Same shape as the cost event but for CO2 totals; both take the old and new totals as arguments
/// rather than computing them.
/// </summary>
[Serializable]
public class ScoreChange_ContractCO2Applied : BaseScoreChangeEvent
{
    public string providerID;
    public int contractGeneratedID;
    public int oldTotalCO2;
    public int newTotalCO2;
    public Modality modality;
    public RouteEdge routeEdge;
    public string modalityName;
    public string routeEdgeName;

    public ScoreChange_ContractCO2Applied(ContractState contract, int oldTotalCO2, int newTotalCO2, Modality modality, RouteEdge routeEdge) : base()
    {
        providerID = contract.Provider.ID;
        contractGeneratedID = contract.generatedID;
        this.oldTotalCO2 = oldTotalCO2;
        this.newTotalCO2 = newTotalCO2;
        this.modality = modality;
        this.routeEdge = routeEdge;
        this.modalityName = modality.ToString();
        this.routeEdgeName = routeEdge.ToString();
    }
}

[Serializable]
public class ScoreChange_OrderReliabilityChanged : BaseScoreChangeEvent
{
    public int orderGeneratedID;
    public int arrivedTEU;
    public int expectedTEU;
    public float displayedReliability;

    /// <summary>
    /// Copies the order state's arrived and expected TEU together with its Reliability value, so
    /// the logged ratio can be checked against the two counts.
    /// </summary>
    public ScoreChange_OrderReliabilityChanged(OrderState orderState) : base()
    {
        orderGeneratedID = orderState.Order.generatedID;
        arrivedTEU = orderState.ArrivedTEU;
        expectedTEU = orderState.ExpectedTEU;
        displayedReliability = orderState.Reliability;
    }
}

[Serializable]
public class ScoreChange_ProductReliabilityChanged : BaseScoreChangeEvent
{
    public ProductType productType;
    public float oldReliability;
    public float newReliability;

    /// <summary>
    /// Takes the product's reliability before and after the change as arguments.
    /// </summary>
    public ScoreChange_ProductReliabilityChanged(ProductType productType, float oldReliability, float newReliability) : base()
    {
        this.productType = productType;
        this.oldReliability = oldReliability;
        this.newReliability = newReliability;
    }
}

/// <summary>
/// Snapshot of a contract at the moment the player confirms it, including the chosen options and
/// the weekly totals derived from the order.
/// </summary>
[Serializable]
public class PlayerAction_ContractConfirmed : BasePlayerActionEvent
{
    public string providerID;
    public int orderGeneratedID;
    public int contractGeneratedID;
    public int contractToReplaceGeneratedID;
    public Weekday departureWeekday;
    public string departureWeekdayName;
    public int daysScheduled;
    public bool checkedLastMile;
    public bool checkedTrucking;
    public bool checkedInsurance;
    // from the order state
    public string productType;
    public int weeklyTEU;
    public int weeklyCostPerTEU;
    public int weeklyPredictedEmissionsPerTEU;
    public int weeklyTotalCost;
    public int weeklyTotalPredictedEmissions;

    public PlayerAction_ContractConfirmed(ContractState contract) : base()
    {
        providerID = contract.Provider.ID;
        orderGeneratedID = contract.Order.generatedID;
        contractGeneratedID = contract.generatedID;
        // Logs -1 when there is no contract to replace. GetContractToReplace() is called twice:
        // once for the null test and once to read the ID.
        contractToReplaceGeneratedID = contract.GetContractToReplace() != null ? contract.GetContractToReplace().generatedID : -1;
        departureWeekday = contract.DepartureDay;
        departureWeekdayName = contract.DepartureDay.ToString();
        // The day count is asked for with or without last mile, according to whether the
        // IncludingLastMile option is checked, so it matches the checkedLastMile value recorded
        // just below.
        daysScheduled = contract.GetDaysUnderway(contract.IsOptionChecked(ContractOption.IncludingLastMile));
        checkedLastMile = contract.IsOptionChecked(ContractOption.IncludingLastMile);
        checkedTrucking = contract.IsOptionChecked(ContractOption.TruckingInCaseOfHindrance);
        checkedInsurance = contract.IsOptionChecked(ContractOption.InsuranceAgainstLateArrival);
        productType = contract.Order.productType;
        weeklyTEU = contract.Order.weeklyTEU;
        weeklyCostPerTEU = contract.GetWeeklyCostPerTEU();
        weeklyPredictedEmissionsPerTEU = contract.GetPredictedEmissionsPerTEU();
        // Both totals are integer products of weekly TEU and a per-TEU figure. For example, 12 TEU
        // at 250 per TEU logs 3000, and at 40 predicted emissions per TEU logs 480.
        weeklyTotalCost = weeklyTEU * weeklyCostPerTEU;
        weeklyTotalPredictedEmissions = weeklyTEU * weeklyPredictedEmissionsPerTEU;
    }
}

[Serializable]
public class PlayerAction_ContractPaused : BasePlayerActionEvent
{
    public string providerID;
    public int orderGeneratedID;
    public int contractGeneratedID;

    public PlayerAction_ContractPaused(ContractState contract) : base()
    {
        providerID = contract.Provider.ID;
        orderGeneratedID = contract.Order.generatedID;
        contractGeneratedID = contract.generatedID;
    }
}

[Serializable]
public class PlayerAction_ContractResumed : BasePlayerActionEvent
{
    public string providerID;
    public int orderGeneratedID;
    public int contractGeneratedID;

    public PlayerAction_ContractResumed(ContractState contract) : base()
    {
        providerID = contract.Provider.ID;
        orderGeneratedID = contract.Order.generatedID;
        contractGeneratedID = contract.generatedID;
    }
}

[Serializable]
public class PlayerAction_ContractStopped : BasePlayerActionEvent
{
    public string providerID;
    public int orderGeneratedID;
    public int contractGeneratedID;

    public PlayerAction_ContractStopped(ContractState contract) : base()
    {
        providerID = contract.Provider.ID;
        orderGeneratedID = contract.Order.generatedID;
        contractGeneratedID = contract.generatedID;
    }
}

/// <summary>
/// hasUnreadMessage reads the static InboxMessage.unreadCount when the event is constructed, so it
/// reflects the inbox at the moment the phone is opened.
/// </summary>
[Serializable]
public class PlayerAction_PhoneOpened : BasePlayerActionEvent
{
    public bool hasUnreadMessage;

    public PlayerAction_PhoneOpened() : base()
    {
        hasUnreadMessage = InboxMessage.unreadCount > 0;
    }
}

/// <summary>
/// Same check as PhoneOpened, taken at close time, so the pair shows whether opening the phone
/// cleared the unread count.
/// </summary>
[Serializable]
public class PlayerAction_PhoneClosed : BasePlayerActionEvent
{
    public bool hasUnreadMessage;

    public PlayerAction_PhoneClosed() : base()
    {
        hasUnreadMessage = InboxMessage.unreadCount > 0;
    }
}

/// <summary>
/// Carries no data of its own; the record is just eventName plus the timing fields AddEvent adds.
/// </summary>
[Serializable]
public class PlayerAction_MapOpened : BasePlayerActionEvent
{
    public PlayerAction_MapOpened() : base()
    {
    }
}

[Serializable]
public class PlayerAction_MapClosed : BasePlayerActionEvent
{
    public PlayerAction_MapClosed() : base()
    {
    }
}

/// <summary>
/// Only the news item's generated ID is kept, so matching opened and closed records relies on that
/// ID.
/// </summary>
[Serializable]
public class PlayerAction_NewsOpened : BasePlayerActionEvent
{
    public int newsGeneratedID;

    public PlayerAction_NewsOpened(NewsItem news) : base()
    {
        newsGeneratedID = news.generatedID;
    }
}

[Serializable]
public class PlayerAction_NewsClosed : BasePlayerActionEvent
{
    public int newsGeneratedID;

    public PlayerAction_NewsClosed(NewsItem news) : base()
    {
        newsGeneratedID = news.generatedID;
    }
}

/// <summary>
/// Only the order's generated ID is stored; there is no matching closed event in this set.
/// </summary>
[Serializable]
public class PlayerAction_OrderOpened : BasePlayerActionEvent
{
    public int orderGeneratedID;

    public PlayerAction_OrderOpened(Order order) : base()
    {
        orderGeneratedID = order.generatedID;
    }
}

/// <summary>
/// Logged when a status update is created. Its fields are filled exactly as in
/// SimEvent_StatusUpdateReceived, so the two records differ only in eventName and timing.
/// </summary>
[Serializable]
public class SimEvent_StatusUpdateCreated : BaseSimulationEvent
{
    public string providerID;
    public string incidentID;
    public string updateType;
    public string updateTitle;
    public string updateBody;
    public bool automaticallyReceived;
    public int statusUpdateTemplateID;
    public int statusUpdateInstanceID;
    public StatusUpdateContext updateContext;

    public SimEvent_StatusUpdateCreated(StatusUpdateState updateState) : base()
    {
        providerID = updateState.StatusUpdate.Provider.ID;
        incidentID = updateState.Incident.ID;
        updateType = updateState.StatusUpdateType.ToString();
        updateTitle = updateState.GetUpdateTitle(false);
        updateBody = updateState.GetUpdateBody(false);
        // True for every communication level except Manual.
        automaticallyReceived = updateState.StatusUpdate.Provider.communicationLevelEnum != CommunicationLevel.Manual;
        statusUpdateTemplateID = updateState.StatusUpdate.generatedID;
        // The template ID is shared by every instance made from one status update template, while
        // the instance ID tells those instances apart.
        statusUpdateInstanceID = updateState.generatedInstanceID;
        updateContext = updateState.Context;
    }
}

[Serializable]
public class PlayerAction_StatusUpdateRequested : BasePlayerActionEvent
{
    public string providerID;
    public string incidentID;
    public int orderGeneratedID;
    public int contractGeneratedID;
    public bool anyStatusUpdateRetrieved;
    public bool isStatusUpdateNew;
    /// <summary>
    /// These defaults are what get serialized when no update is retrieved: -1 for both IDs and
    /// empty strings for title and body, while incidentID stays null and both flags stay false.
    /// </summary>
    public int statusUpdateTemplateID = -1;
    public int statusUpdateInstanceID = -1;
    public string statusUpdateTitle = string.Empty;
    public string statusUpdateBody = string.Empty;


    // only log when the player trys to retrieve the status update
    public PlayerAction_StatusUpdateRequested(Provider provider, OrderState orderState, ContractState contractState, StatusUpdateState retrievedUpdate, bool isNew) : base()
    {
        providerID = provider.ID;
        orderGeneratedID = orderState.Order.generatedID;
        contractGeneratedID = contractState.generatedID;

        // isNew is recorded only when an update was actually retrieved; otherwise
        // isStatusUpdateNew keeps its false default whatever was passed in.
        if (retrievedUpdate != null)
        {
            anyStatusUpdateRetrieved = true;
            incidentID = retrievedUpdate.Incident.ID;
            statusUpdateTemplateID = retrievedUpdate.StatusUpdate.generatedID;
            statusUpdateInstanceID = retrievedUpdate.generatedInstanceID;
            statusUpdateTitle = retrievedUpdate.GetUpdateTitle(false);
            statusUpdateBody = retrievedUpdate.GetUpdateBody(false);
            isStatusUpdateNew = isNew;
        }

    }
}

/// <summary>
/// Same fields and same copying as SimEvent_StatusUpdateCreated.
/// </summary>
[Serializable]
public class SimEvent_StatusUpdateReceived : BaseSimulationEvent
{
    public string providerID;
    public string incidentID;
    public string updateType;
    public string updateTitle;
    public string updateBody;
    public bool automaticallyReceived;
    public int statusUpdateTemplateID;
    public int statusUpdateInstanceID;
    public StatusUpdateContext updateContext;

    public SimEvent_StatusUpdateReceived(StatusUpdateState updateState) : base()
    {
        providerID = updateState.StatusUpdate.Provider.ID;
        incidentID = updateState.Incident.ID;
        updateType = updateState.StatusUpdateType.ToString();
        updateTitle = updateState.GetUpdateTitle(false);
        updateBody = updateState.GetUpdateBody(false);
        automaticallyReceived = updateState.StatusUpdate.Provider.communicationLevelEnum != CommunicationLevel.Manual;
        statusUpdateTemplateID = updateState.StatusUpdate.generatedID;
        statusUpdateInstanceID = updateState.generatedInstanceID;
        updateContext = updateState.Context;
    }
}

/// <summary>
/// A subset of the received-update fields: no automaticallyReceived and no updateContext.
/// </summary>
[Serializable]
public class PlayerAction_StatusUpdateViewed : BasePlayerActionEvent
{
    public string providerID;
    public string incidentID;
    public string updateType;
    public string updateTitle;
    public string updateBody;
    public int statusUpdateTemplateID;
    public int statusUpdateInstanceID;

    public PlayerAction_StatusUpdateViewed(StatusUpdateState updateState) : base()
    {
        providerID = updateState.StatusUpdate.Provider.ID;
        incidentID = updateState.Incident.ID;
        updateType = updateState.StatusUpdateType.ToString();
        updateTitle = updateState.GetUpdateTitle(false);
        updateBody = updateState.GetUpdateBody(false);
        statusUpdateTemplateID = updateState.StatusUpdate.generatedID;
        statusUpdateInstanceID = updateState.generatedInstanceID;
    }
}

/// <summary>
/// Stores only the CEO message's generated ID, as does PlayerAction_CEOMessageViewed below.
/// </summary>
[Serializable]
public class SimEvent_CEOMessageCreated : BasePlayerActionEvent
{
    public int ceoMessageGeneratedID;

    public SimEvent_CEOMessageCreated(CEOMessageState messageState) : base()
    {
        ceoMessageGeneratedID = messageState.CEOMessage.generatedID;
    }
}

[Serializable]
public class PlayerAction_CEOMessageViewed : BasePlayerActionEvent
{
    public int ceoMessageGeneratedID;

    public PlayerAction_CEOMessageViewed(CEOMessageState messageState) : base()
    {
        ceoMessageGeneratedID = messageState.CEOMessage.generatedID;
    }
}

/// <summary>
/// oldLocation and numTEU are passed in by the caller, while cost, CO2 and product type are copied
/// from the intervention.
/// </summary>
[Serializable]
public class SimEvent_CEOIntervention : BasePlayerActionEvent
{
    public string productType;
    public string stuckLocation;
    public int numStuckTEU;
    public int appliedCost;
    public int appliedCO2;

    public SimEvent_CEOIntervention(CEOIntervention intervention, Location oldLocation, int numTEU) : base()
    {
        productType = intervention.productType;
        // Location is stored as its ToString() text, with no separate enum field.
        stuckLocation = oldLocation.ToString();
        numStuckTEU = numTEU;
        appliedCost = intervention.cost;
        appliedCO2 = intervention.CO2;
    }
}

/// <summary>
/// A shipment carries two IDs: one numbered within the round and one within its order. Later
/// shipment events log only the round one.
/// </summary>
[Serializable]
public class SimEvent_ShipmentCreated : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int shipmentGeneratedID_InOrder;
    public int orderGeneratedID;

    public SimEvent_ShipmentCreated(Shipment shipment) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        shipmentGeneratedID_InOrder = shipment.generatedID_InOrder;
        orderGeneratedID = shipment.Order.generatedID;
    }
}

[Serializable]
public class SimEvent_ShipmentDeparted : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int orderGeneratedID;
    public string providerID;
    public int contractGeneratedID;
    public string fromLocation;
    public string toLocation;
    public Modality modality;
    public string modalityName;

    /// <summary>
    /// From and to are supplied by the caller; the modality comes from the shipment itself.
    /// </summary>
    public SimEvent_ShipmentDeparted(Shipment shipment, Location from, Location to) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        orderGeneratedID = shipment.Order.generatedID;
        providerID = shipment.Contract.Provider.ID;
        contractGeneratedID = shipment.Contract.generatedID;
        fromLocation = from.ToString();
        toLocation = to.ToString();
        modality = shipment.Modality;
        modalityName = shipment.Modality.ToString();
    }
}

[Serializable]
public class SimEvent_ShipmentArrived : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int orderGeneratedID;
    public string fromLocation;
    public string toLocation;
    public bool isTooLate;

    public SimEvent_ShipmentArrived(Shipment shipment, Location from, Location to) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        orderGeneratedID = shipment.Order.generatedID;
        fromLocation = from.ToString();
        toLocation = to.ToString();
        // Copied from shipment.IsTooLate at construction, so it reflects that flag at arrival
        // time.
        isTooLate = shipment.IsTooLate;
    }
}

[Serializable]
public class SimEvent_ShipmentTooLate : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int orderGeneratedID;
    public int numTEU;
    public string location;

    public SimEvent_ShipmentTooLate(Shipment shipment) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        orderGeneratedID = shipment.Order.generatedID;
        // Records how many TEU the late shipment carries and where it currently is.
        numTEU = shipment.NumTEU;
        location = shipment.Location.ToString();
    }
}

[Serializable]
public class SimEvent_ShipmentDelayed : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int orderGeneratedID;
    public string incidentID;
    public int daysDelay;

    /// <summary>
    /// The delay is passed in rather than read from the incident, so it is the number of days
    /// actually applied to this shipment.
    /// </summary>
    public SimEvent_ShipmentDelayed(Shipment shipment, IncidentState incidentState, int daysDelay) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        orderGeneratedID = shipment.Order.generatedID;
        incidentID = incidentState.Incident.ID;
        this.daysDelay = daysDelay;
    }
}

[Serializable]
public class SimEvent_ShipmentBlocked : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int orderGeneratedID;
    public string incidentID;
    public string location;

    public SimEvent_ShipmentBlocked(Shipment shipment, IncidentState incidentState) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        orderGeneratedID = shipment.Order.generatedID;
        incidentID = incidentState.Incident.ID;
        // shipment.Location is read at construction, so this is where the shipment is held when
        // the block is logged.
        location = shipment.Location.ToString();
    }
}

[Serializable]
public class SimEvent_SynchroTriggered : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int orderGeneratedID;
    public string incidentID;
    /// <summary>
    /// The modality picked instead of the ones the incident blocks.
    /// </summary>
    public Modality chosenModality;
    public string chosenModalityName;

    public SimEvent_SynchroTriggered(Shipment shipment, IncidentState incidentState) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        orderGeneratedID = shipment.Order.generatedID;
        incidentID = incidentState.Incident.ID;
        // Read from shipment.Modality during construction, so it records whatever modality the
        // shipment holds when the event is built.
        chosenModality = shipment.Modality;
        chosenModalityName = shipment.Modality.ToString();
    }
}

[Serializable]
public class SimEvent_TruckingTriggered : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int orderGeneratedID;
    public string incidentID;
    public string providerID;
    public int contractGeneratedID;

    /// <summary>
    /// Like the synchro event, but it also records the contract and provider whose trucking option
    /// was used.
    /// </summary>
    public SimEvent_TruckingTriggered(Shipment shipment, IncidentState incidentState) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        orderGeneratedID = shipment.Order.generatedID;
        incidentID = incidentState.Incident.ID;
        providerID = shipment.Contract.Provider.ID;
        contractGeneratedID = shipment.Contract.generatedID;
    }
}

[Serializable]
public class SimEvent_InsuranceTriggered : SimEvent_BaseShipmentEvent
{
    public int shipmentGeneratedID_InRound;
    public int orderGeneratedID;
    /// <summary>
    /// Empty when no incident held the shipment up, as late arrival alone triggers the insurance.
    /// </summary>
    public string incidentID = string.Empty;
    public string providerID;
    public int contractGeneratedID;

    /// <summary>
    /// incidentState may be null here, unlike in the other shipment events; in that case incidentID
    /// keeps its empty-string default.
    /// </summary>
    public SimEvent_InsuranceTriggered(Shipment shipment, IncidentState incidentState) : base()
    {
        shipmentGeneratedID_InRound = shipment.generatedID_InRound;
        orderGeneratedID = shipment.Order.generatedID;
        if (incidentState != null)
            incidentID = incidentState.Incident.ID;
        providerID = shipment.Contract.Provider.ID;
        contractGeneratedID = shipment.Contract.generatedID;
    }
}
