/*
 * Holds the game's events as public delegate fields on one singleton, grouped by time, providers,
 * contracts, orders, shipments, incidents and scores. GameClock raises the time events through
 * GameEvents.Get(), and GameInput copies the contract handlers into each draft it makes. Delegates
 * are immutable, so combining copies the invocation list as it is at that moment. A handler added
 * here after a draft was announced never reaches that draft's own delegates, so subscribe before
 * drafts are made.
 */
using UnityEngine;

/// <summary>
/// The game's event hub. The events are plain delegate fields, so callers null-check and invoke
/// them, and the state classes combine them into their own delegates.
/// </summary>
public class GameEvents : SingletonBehaviour<GameEvents>
{
    // Time
    public delegate void DateEvent(Date date);
    public delegate void WeekEvent(int week);
    public delegate void PauseChange(bool newPaused);
    public delegate void RoundStarted();
    public delegate void RoundEnded(Scenario scenario, GameState state, RoundStats roundStats);

    /// <summary>
    /// Each day event carries the date it belongs to. onDayEnded carries the finished day, and the
    /// next day's onDayStarted follows at once with the next date. A long frame can raise several
    /// days in a row.
    /// </summary>
    public DateEvent onDayStarted;
    public DateEvent onEveningStarted;
    public DateEvent onDayEnded;
    /// <summary>
    /// Raised with the raw week number from the date, not the display week that adds the base week,
    /// and always before Monday's onDayStarted.
    /// </summary>
    public WeekEvent onWeekStarted;
    /// <summary>
    /// Raised only when the paused state really changes, with the new value. On the first unpause
    /// it comes before the first day's onDayStarted.
    /// </summary>
    public PauseChange onPauseChanged;
    public RoundStarted onRoundStarted;
    public RoundEnded onRoundEnded;

    // Providers
    public delegate void ProviderAdded(ProviderState providerState);
    public delegate void ProviderPricingLearned(ProviderState providerState);

    public ProviderAdded onProviderAdded;
    public ProviderPricingLearned onProviderPricingLearned;

    // Contracts
    public delegate void ContractScheduleChange(ContractState contract, Weekday newDepartureDay, ScheduleEntry newSchedule);
    public delegate void ContractOptionChange(ContractState contract, ContractOption option, bool newChecked);
    public delegate void ContractStatusChange(ContractState contract, ContractStatus oldStatus, ContractStatus newStatus);
    public delegate void ContractCreated(ContractState contract);
    public delegate void ContractConfirmed(ContractState contract);
    public delegate void ContractAborted(ContractState contract);
    public delegate void ContractPaused(ContractState contract);
    public delegate void ContractResumed(ContractState contract);
    public delegate void ContractStopped(ContractState contract);

    /// <summary>
    /// GameInput combines these four (schedule, option, status, aborted) into each draft when it is
    /// announced. Removing a handler here later does not remove it from drafts that already hold
    /// it.
    /// </summary>
    public ContractScheduleChange onContractScheduleChange;
    public ContractOptionChange onContractOptionChange;
    public ContractStatusChange onContractStatusChange;
    /// <summary>
    /// Raised for every draft GameInput makes, whether new or copied from an existing contract,
    /// after the hub's handlers are combined into it.
    /// </summary>
    public ContractCreated onContractCreated;
    public ContractConfirmed onContractConfirmed;
    public ContractAborted onContractAborted;
    public ContractPaused onContractPaused;
    public ContractResumed onContractResumed;
    public ContractStopped onContractStopped;

    // Orders
    public delegate void OrderEvent(OrderState orderState);
    public delegate void OrderArrivedTEUChange(OrderState orderState, int oldArrivedTEU, int newArrivedTEU);
    public delegate void OrderExpectedTEUChange(OrderState orderState, int oldExpectedTEU, int newExpectedTEU);
    public delegate void OrderLateTEUChange(OrderState orderState, int oldLateTEU, int newLateTEU);
    public delegate void OrderReliabilityChange(OrderState orderState, float oldReliability, float newReliability);

    public OrderEvent onOrderAnnounced;
    public OrderEvent onOrderActivated;
    public OrderEvent onOrderDeactivated;
    public OrderEvent onOrderCompleted;
    /// <summary>
    /// Old and new values are passed so a handler can work from the change: old 3 and new 5 arrived
    /// TEU is a rise of 2.
    /// </summary>
    public OrderArrivedTEUChange onOrderArrivedTEUChanged;
    public OrderExpectedTEUChange onOrderExpectedTEUChanged;
    public OrderReliabilityChange onOrderReliabilityChanged;

    // Shipments
    public delegate void ShipmentStarted(Shipment shipment);
    public delegate void ShipmentSpawned(Shipment shipment);
    public delegate void ShipmentCompleted(Shipment shipment);
    public delegate void ShipmentTooLate(Shipment shipment);
    public delegate void ShipmentMove(Shipment shipment, Location from, Location to);
    public delegate void ShipmentIncidentEvent(ContractState contract, IncidentState incidentState, Shipment shipment);
    public delegate void ShipmentDelayedAEvent(ContractState contract, IncidentState incidentState, Shipment shipment, int daysDelay);

    public ShipmentSpawned onShipmentSpawned;
    public ShipmentCompleted onShipmentCompleted;
    public ShipmentTooLate onShipmentTooLate;
    public ShipmentMove onShipmentDeparted;
    public ShipmentMove onShipmentArrived;
    public ShipmentIncidentEvent onShipmentInsuranceTriggered;
    public ShipmentIncidentEvent onShipmentTruckingTriggered;
    /// <summary>
    /// Carries the delay in days, which the other shipment incident events do not.
    /// </summary>
    public ShipmentDelayedAEvent onShipmentDelayedA;
    public ShipmentIncidentEvent onShipmentDelayedB;

    // Incidents and messages
    public delegate void IncidentStarted(IncidentState incidentState);
    public delegate void IncidentEnded(IncidentState incidentState);
    public delegate void NewsItemAvailable(NewsItem newsItem);
    public delegate void StatusUpdateAvailable(StatusUpdateState updateState);
    public delegate void CEOMessageAvailable(CEOMessageState ceoMessageState);

    public IncidentStarted onIncidentStarted;
    public IncidentEnded onIncidentEnded;
    public NewsItemAvailable onNewsItemAvailable;
    public StatusUpdateAvailable onStatusUpdateAvailable;
    public CEOMessageAvailable onCEOMessageAvailable;

    // Scores
    public delegate void IntChange(int oldValue, int newValue);
    public delegate void FloatChange(float oldValue, float newValue);
    public delegate void CountingWorkloadChange(bool newCounting);
    public delegate void ProductReliabilityChange(ProductType productType, float oldReliability, float newReliability);

    /// <summary>
    /// Cost and CO2 are whole numbers, while workload is a float. Each passes its old and new
    /// value.
    /// </summary>
    public IntChange onCostChanged;
    public IntChange onCO2Changed;
    public FloatChange onWorkloadChanged;
    public CountingWorkloadChange onCountingWorkloadChanged;
    public ProductReliabilityChange onProductReliabilityChanged;

    /// <summary>
    /// Nothing is set up here, so a field with no handler stays null, and invoking it without a
    /// check throws NullReferenceException.
    /// </summary>
    protected override void OnInitialize()
    {
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnDestroying()
    {
    }
}
