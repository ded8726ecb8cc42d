using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wrapper for an instance of a selected Contract with all the settings attached.
/// </summary>
public class ContractState
{
    /// <summary>
    /// Set only on a draft made by CreateDraftCopy. It points to the contract this draft replaces
    /// once the draft is confirmed.
    /// </summary>
    private ContractState contractToReplace;

    public GameEvents.ContractScheduleChange onContractScheduleChange;
    public GameEvents.ContractOptionChange onContractOptionChange;
    public GameEvents.ContractStatusChange onContractStatusChange;

    public GameEvents.ContractAborted onContractAborted;
    public GameEvents.ContractConfirmed onContractConfirmed;
    public GameEvents.ContractPaused onContractPaused;
    public GameEvents.ContractResumed onContractResumed;
    public GameEvents.ContractStopped onContractStopped;

    public ContractState(OrderState orderState, ProviderState providerState)
    {
        // The static counter is never reset here, so IDs keep increasing for the whole process,
        // across rounds.
        generatedID = nextGeneratedID++;
        Provider = providerState.Provider;
        ProviderState = providerState;
        Order = orderState.Order;
        OrderState = orderState;
        Status = ContractStatus.Creating;

        // Options the provider includes by default start checked. They go through CheckOption, so
        // each one must also be available from the provider.
        for (int i = 0, count = (int)ContractOption.Total; i < count; i++)
        {
            ContractOption option = (ContractOption)i;
            if (Provider.IsOptionIncluded(option))
                CheckOption(option);
        }
    }

    public int generatedID;
    public static int nextGeneratedID = 0;

    public Provider Provider { get; private set; }

    public ProviderState ProviderState { get; private set; }

    public Order Order { get; private set; }

    public OrderState OrderState { get; private set; }

    public ContractStatus Status { get; private set; }

    public Weekday DepartureDay { get; private set; }

    public Weekday ExpectedDay
    {
        // Wraps around the week. For example, departure day 5 plus 4 days underway gives (5 + 4) %
        // 7 = 2.
        get { return (Weekday)(((int)DepartureDay + GetDaysUnderway(true)) % 7); }
    }

    public ScheduleEntry Schedule { get; private set; }

    private bool[] options = new bool[(int)ContractOption.Total];

    /// <summary>
    /// The copy starts as Creating with a new ID and carries over the day, schedule and options. It
    /// does not copy the event handlers, so listeners must subscribe to the copy themselves.
    /// </summary>
    public ContractState CreateDraftCopy()
    {
        ContractState copy = new ContractState(OrderState, ProviderState);
        copy.DepartureDay = DepartureDay;
        copy.Schedule = Schedule;
        for (int i = 0; i < options.Length; ++i)
            copy.options[i] = options[i];
        copy.contractToReplace = this;
        return copy;
    }

    public ContractState GetContractToReplace()
    {
        return contractToReplace;
    }

    public RouteType GetRouteType()
    {
        bool considerLastMile = IsOptionChecked(ContractOption.IncludingLastMile);
        return Provider.GetRouteType(considerLastMile);
    }

    /// <summary>
    /// Without the last mile, the contract ends at the provider's intermediate node, if the
    /// provider has one.
    /// </summary>
    public Location GetContractDestination()
    {
        return (IsOptionChecked(ContractOption.IncludingLastMile)
                || Provider.nodeIntermediateEnum == Location.None)
                ? Provider.nodeDestinationEnum
                : Provider.nodeIntermediateEnum;
    }

    public void SetDepartureDay(Weekday departureDay)
    {
        DepartureDay = departureDay;

        if (onContractScheduleChange != null)
            onContractScheduleChange(this, DepartureDay, Schedule);
    }

    /// <summary>
    /// The planned days that should be shown for the current settings.
    /// </summary>
    public int GetDaysUnderway(bool considerLastMile)
    {
        if (Schedule == null)
            // Schedule needs to be selected first
            return 0;

        return Schedule.daysUnderwayToShow + ((considerLastMile && IsOptionChecked(ContractOption.IncludingLastMile)) ? Provider.daysUnderwayLastMileToShow : 0);
    }

    /// <summary>
    /// Picks the first of the provider's schedules whose displayed duration matches. If none
    /// matches, nothing changes and no event is raised.
    /// </summary>
    public void SetDaysUnderway(int daysScheduled)
    {
        // Looks up the daysUnderway in the provider
        foreach (ScheduleEntry schedule in Provider.GetArrivalDays())
        {
            if (schedule.daysUnderwayToShow == daysScheduled)
            {
                SetSchedule(schedule);
                return;
            }
        }
    }

    public void SetSchedule(ScheduleEntry schedule)
    {
        Schedule = schedule;

        if (onContractScheduleChange != null)
            onContractScheduleChange(this, DepartureDay, Schedule);
    }

    public bool IsOptionChecked(ContractOption option)
    {
        return options[(int)option];
    }

    public void CheckOption(ContractOption option)
    {
        // The option can only be set when the provider makes it available. The event fires only on
        // an actual change.
        if (Provider.IsOptionAvailable(option) && !IsOptionChecked(option))
        {
            options[(int)option] = true;

            if (onContractOptionChange != null)
                onContractOptionChange(this, option, true);
        }
    }

    public void UnCheckOption(ContractOption option)
    {
        // Options the provider includes cannot be unchecked.
        if (!Provider.IsOptionIncluded(option) && IsOptionChecked(option))
        {
            options[(int)option] = false;

            if (onContractOptionChange != null)
                onContractOptionChange(this, option, false);
        }
    }

    public void SetOptionChecked(ContractOption option, bool bNewChecked)
    {
        if (bNewChecked)
            CheckOption(option);
        else
            UnCheckOption(option);
    }

    public void ToggleOptionChecked(ContractOption option)
    {
        if (IsOptionChecked(option))
            UnCheckOption(option);
        else
            CheckOption(option);
    }

    // STATUS METHODS

    /// <summary>
    /// Mark the contract as confirmed and active.
    /// Store in game state and open event channels.
    /// </summary>
    public void ConfirmContract()
    {
        ContractStatus oldStatus = Status;
        Status = ContractStatus.Active;

        if (onContractStatusChange != null)
            onContractStatusChange(this, oldStatus, Status);

        if (onContractConfirmed != null)
            onContractConfirmed(this);

        // The "marking" of a previous contractState happens on the
        // confirmation of the new contract state. This is better, because
        // the new contract state may be aborted, but the contract remains valid.
        if (contractToReplace != null)
        {
            // The old contract is stopped only when the draft is confirmed. Aborting the draft
            // leaves the old contract running.
            contractToReplace.StopContract();
            contractToReplace = null;
        }

        // Registered with the order after the old contract is stopped. The stop removes the old
        // contract from the order's set, so the two are never active together there.
        OrderState.RegisterContract(this);
        
        LoggedEvents.Get().AddEvent( new PlayerAction_ContractConfirmed( this ) );

        // Raised without a null check, unlike the per-contract events, so a listener must be
        // attached to GameEvents before this is called.
        GameEvents.Get().onContractConfirmed(this);
    }

    /// <summary>
    /// Canceling a contract still within the creation stage.
    /// Mark it aborted and call events to cleanup.
    /// </summary>
    public void AbortContract()
    {
        ContractStatus oldStatus = Status;
        Status = ContractStatus.Aborted;

        if (onContractStatusChange != null)
            onContractStatusChange(this, oldStatus, Status);

        if (onContractAborted != null)
            onContractAborted(this);
    }

    /// <summary>
    /// Mark the contract as stopped and notify all event handlers.
    /// </summary>
    public void StopContract()
    {
        ContractStatus oldStatus = Status;
        Status = ContractStatus.Stopped;

        if (onContractStatusChange != null)
            onContractStatusChange(this, oldStatus, Status);

        if (onContractStopped != null)
            onContractStopped(this);

        LoggedEvents.Get().AddEvent( new PlayerAction_ContractStopped( this ) );

        GameEvents.Get().onContractStopped(this);
    }

    /// <summary>
    /// Player has choosen to pause this contract
    /// </summary>
    public void PauseContract()
    {
        ContractStatus oldStatus = Status;
        Status = ContractStatus.Paused;

        if (onContractStatusChange != null)
            onContractStatusChange(this, oldStatus, Status);

        if (onContractPaused != null)
            onContractPaused(this);

        LoggedEvents.Get().AddEvent( new PlayerAction_ContractPaused( this ) );

        GameEvents.Get().onContractPaused(this);
    }

    /// <summary>
    /// Player has choosen to resume this contract.
    /// </summary>
    public void ResumeContract()
    {
        ContractStatus oldStatus = Status;
        Status = ContractStatus.Active;

        if (onContractStatusChange != null)
            onContractStatusChange(this, oldStatus, Status);

        if (onContractResumed != null)
            onContractResumed(this);

        LoggedEvents.Get().AddEvent( new PlayerAction_ContractResumed( this ) );

        GameEvents.Get().onContractResumed(this);
    }

    // COST ESTIMATES
    public int GetWeeklyCost()
    {
        // Throws if no schedule has been set, because GetWeeklyCostPerTEU reads Schedule.baseCost.
        return Order.weeklyTEU * GetWeeklyCostPerTEU();
    }

    public int GetWeeklyCostPerTEU()
    {
        int cost = Schedule.baseCost;

        for (int i = 0, count = (int)ContractOption.Total; i < count; ++i)
        {
            ContractOption option = (ContractOption)i;

            // checking only options that are purchasable and checked
            if (option != ContractOption.TruckingInCaseOfHindrance && IsOptionChecked(option))
                cost += Provider.GetOptionCostPerTEU(option);
        }

        return cost;
    }

    /// <summary>
    /// Calculates the weekly Order co2-emissions under given circumstances
    /// </summary>
    public int GetPredictedWeeklyEmissions()
    {
        return Order.weeklyTEU * GetPredictedEmissionsPerTEU();
    }


    /// <summary>
    /// Calculates the weekly emission impact of a single TEU; it is determined by the contracts probabilities.
    /// </summary>
    public int GetPredictedEmissionsPerTEU()
    {
        // Sanity checks / Easy cases
        if (Order == null || Provider == null || Schedule == null)
            return 0;

        // Find out what parts of the route will be signed for (with our without last mile)
        RouteType routeType = Provider.GetRouteType(true);
        // Always takes the route with the last mile; whether that leg is charged is decided
        // separately below.
        List<RouteEdge> usedEdges = new List<RouteEdge>();
        RouteConversion.RouteToEdges(routeType, usedEdges);

        int emission = 0;

        // Multi-Modal only affects the FIRST LEG, aka the route from the departure to first/last stop of the Provider
        // In case of more than one usedEdges this first leg also includes the last mile
        if (usedEdges.Count >= 1)
        {
            // Single modality - check first one as that is the only option
            if (Schedule.simulationOptions.Count == 1)
            {
                emission += Provider.GetCO2Usage(usedEdges[0], Schedule.simulationOptions[0].modalityEnum);
            }
            // Multiple modalities available - weight everything
            else
            {
                float combinedCO2Usage = 0f;
                float combinedWeights = 0f;

                // Add emission for every modality multiplied by its weight
                foreach (var option in Schedule.simulationOptions)
                {
                    // This is a weighted mean. For example, CO2 10 with weight 3 and CO2 20 with
                    // weight 1 gives 50 / 4 = 12.5, which rounds to 12.
                    combinedCO2Usage += Provider.GetCO2Usage(usedEdges[0], option.modalityEnum) * option.weight;
                    combinedWeights += option.weight;
                }

                // Catch division by zero
                if (combinedWeights > 0)
                    emission += Mathf.RoundToInt(combinedCO2Usage / combinedWeights);
            }
        }

        // The last mile counts when the provider includes it, or when it can be bought and has
        // been checked.
        bool lastMileAddedOrPossible = (Provider.IsOptionIncluded(ContractOption.IncludingLastMile)
            || (Provider.IsOptionPurchasable(ContractOption.IncludingLastMile) && IsOptionChecked(ContractOption.IncludingLastMile)));

        if (usedEdges.Count >= 2 && lastMileAddedOrPossible)
        {
            // Only Road Emissions for the last mile
            emission += Provider.GetCO2Usage(usedEdges[1], Modality.Truck);
        }

        return emission;
    }

    public override string ToString()
    {
        return "Contract - Provider: " + Provider.name + ", Order: " + Order.productTypeEnum + " x " + Order.weeklyTEU
         + ", Status: " + Status + ", Schedule: " + DepartureDay + ", " + (Schedule != null ? Schedule.daysUnderwayToShow + " days" : "no schedule");
    }

}
