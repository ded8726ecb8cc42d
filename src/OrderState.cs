using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;

/// <summary>
/// Wrapper for Order data with real time data.
/// </summary>
public class OrderState
{
    public int NextWithinOrderShipmentID;

    public GameEvents.OrderArrivedTEUChange onArrivedTEUChanged;
    public GameEvents.OrderExpectedTEUChange onExpectedTEUChanged;
    public GameEvents.OrderLateTEUChange onLateTEUChanged;
    public GameEvents.OrderReliabilityChange onReliabilityChanged;
    public GameEvents.ContractConfirmed onContractConfirmed;
    public GameEvents.ShipmentStarted onShipmentStarted;

    private HashSet<ContractState> contracts = new HashSet<ContractState>();
    private HashSet<Shipment> shipments = new HashSet<Shipment>();

    public OrderState(Order order)
    {
        this.Order = order;
        Status = OrderStatus.Unannounced;
    }

    public Order Order { get; private set; }

    public OrderStatus Status { get; private set; }

    public int ArrivedTEU { get; private set; }

    public int LateTEU { get; private set; }

    /// <summary>
    /// Calculated as the sum of the expected TEU of all related shipments
    /// </summary>
    public int ExpectedTEU { get; private set; }

    public float Reliability { get; private set; }

    // STATUS METHODS

    /// <summary>
    /// Mark the order as properly announced (after incidents might have been thrown into the mix)
    /// </summary>
    public void MarkOrderAnnounced()
    {
        Status = OrderStatus.Announced;
    }

    public void MarkOrderActive()
    {
        Status = OrderStatus.Active;
    }

    public void MarkOrderTooLate()
    {
        Status = OrderStatus.TooLate;
    }

    public void MarkOrderCompleted()
    {
        Status = OrderStatus.Completed;
    }

    // Related creation mehods

    /// <summary>
    /// Decide whether a provider has a full route with or without a given contract.
    /// </summary>
    public bool IsRouteFulfilled(ContractState excludedContract)
    {
        // Only active contracts count, so paused, stopped and aborted ones are ignored.
        List<ContractState> activeContracts = new List<ContractState>(contracts);
        activeContracts.RemoveAll(contract => contract.Status != ContractStatus.Active);

        if (excludedContract != null)
            activeContracts.Remove(excludedContract);

        if (activeContracts.Count == 0)
        {
            return false;
        }
        else if (activeContracts.Count == 2)
        {
            return true;
        }
        else
        {
            ContractState aContract = activeContracts[0];

            Location departure = aContract.Provider.nodeDepartureEnum;
            Location destination = aContract.Provider.nodeDestinationEnum;
            Location intermediate = aContract.Provider.nodeIntermediateEnum;
            bool isLastMileChecked = aContract.IsOptionChecked(ContractOption.IncludingLastMile);

            // One contract alone completes the route only when it runs from Port to Desti, and
            // either has no intermediate stop or includes the last mile.
            return (departure == Location.Port
                 && destination == Location.Desti
                 && (intermediate == Location.None || isLastMileChecked));
        }
    }
    
    /// <summary>
    /// Says whether or not the order is claimed and if yes, if a contract is free of conflict.
    /// </summary>
    /// <param name="newContract">the proposed new contract</param>
    public AcceptContractResult AcceptsNewContract(ContractState newContract)
    {
        //This "late found" bug stems from the fact that this function, albeit its purpose, only checks the route.
        //It checks wether or not the departure location of a provider is the same as the destination location of the
        //other provider. 
        //We need to take the "last mile" from Slovakia to NL into account.
        //Now, we want once on NL -> Desti, one Port || Slovakia -> Desti

        List<ContractState> activeContracts = new List<ContractState>(contracts);
        activeContracts.RemoveAll(contract => contract.Status != ContractStatus.Active);

        ContractState oldContract = newContract.GetContractToReplace();
        if (oldContract != null)
            activeContracts.Remove(oldContract);

        // The replaced contract does not count, so a draft that replaces the only contract is
        // always accepted.
        if (activeContracts.Count == 0)
            return AcceptContractResult.Accepted;

        // Check for route overlap
        if (IsRouteFulfilled(oldContract))
            return AcceptContractResult.RouteOverlap;

        ContractState currentContract = activeContracts[0];

        // Of the two contracts, exactly one must start at Port. Neither starting there leaves the
        // route disconnected, and both starting there is an overlap.
        if (currentContract.Provider.nodeDepartureEnum != Location.Port && newContract.Provider.nodeDepartureEnum != Location.Port)
            return AcceptContractResult.RouteDisconnect;

        if (currentContract.Provider.nodeDepartureEnum == Location.Port && newContract.Provider.nodeDepartureEnum == Location.Port)
            return AcceptContractResult.RouteOverlap;

        // check "last mile":
        if (currentContract.IsOptionChecked(ContractOption.IncludingLastMile) || newContract.IsOptionChecked(ContractOption.IncludingLastMile))
            return AcceptContractResult.RouteOverlap;

        ContractState departureContract = currentContract.Provider.nodeDepartureEnum == Location.Port ? currentContract : newContract;
        ContractState destinationContract = currentContract.Provider.nodeDepartureEnum == Location.Port ? newContract : currentContract;

        // The first leg ends at its intermediate node, or at its destination when it has none, and
        // the second leg must start exactly there.
        Location departureNode = departureContract.Provider.nodeIntermediateEnum != Location.None ? departureContract.Provider.nodeIntermediateEnum : departureContract.Provider.nodeDestinationEnum;
        Location destinationNode = destinationContract.Provider.nodeDepartureEnum;
        if (destinationNode == departureNode)
            return AcceptContractResult.Accepted;

        return AcceptContractResult.RouteDisconnect;
    }


    /// <summary>
    /// Add TEUs that were already successfully transferred.
    /// </summary>
    public void AddArrivedTEU(int numTEU)
    {
        int oldArrivedTEU = ArrivedTEU;
        ArrivedTEU += numTEU;

        if (onArrivedTEUChanged != null)
            onArrivedTEUChanged(this, oldArrivedTEU, ArrivedTEU);
    }

    /// <summary>
    /// Add TEUs that are too late.
    /// </summary>
    public void AddLateTEU(int numTEU)
    {
        int oldLateTEU = LateTEU;
        LateTEU += numTEU;

        if (onLateTEUChanged != null)
            onLateTEUChanged(this, oldLateTEU, LateTEU);
    }

    /// <summary>
    /// Add expected TEUs.
    /// </summary>
    public void AddExpectedTEU(int numTEU)
    {
        int oldExpectedTEU = ExpectedTEU;
        ExpectedTEU += numTEU;

        if (onExpectedTEUChanged != null)
            onExpectedTEUChanged(this, oldExpectedTEU, ExpectedTEU);
    }

    /// <summary>
    /// Calculate reliability of an order, given the added TEUs that have been gathered in previous methods.
    /// </summary>
    public void UpdateReliability()
    {
        // With nothing expected, reliability is reported as 1 and nothing is added to the history,
        // so the average is not affected.
        if (ExpectedTEU == 0)
        {
            SetReliability(1.0f);
            return;
        }

        // Reliability is the average of every ratio recorded so far. For example, ratios 1.0 and
        // 0.5 give 0.75.
        float newReliability = ArrivedTEU / (float)ExpectedTEU;

        ReliabilityHistory.Add(newReliability);
        float averageReliability = ReliabilityHistory.Average((float a) => { return a; });

        SetReliability(averageReliability);
    }

    /// <summary>
    /// Forcibly set reliability of an order.
    /// </summary>
    public void SetReliability(float newReliability)
    {
        float oldReliability = Reliability;
        Reliability = newReliability;

        if (onReliabilityChanged != null)
            onReliabilityChanged(this, oldReliability, newReliability);
    }

    private List<float> ReliabilityHistory = new List<float>();

    /// <summary>
    /// Register a new contract.
    /// Also registers to event corresponding to the contract ending.
    /// </summary>
    public void RegisterContract(ContractState contract)
    {
        contracts.Add(contract);

        if (onContractConfirmed != null)
            onContractConfirmed(contract);

        // Unregisters itself
        contract.onContractStopped += UnregisterContract;
    }

    private void UnregisterContract(ContractState contract)
    {
        contracts.Remove(contract);
    }

    public HashSet<ContractState> GetContracts()
    {
        return new HashSet<ContractState>(contracts);
    }

    /// <summary>
    /// Register a new shipment.
    /// Also registers to event corresponding to the shipment ending.
    /// </summary>
    public void RegisterShipment(Shipment shipment)
    {
        shipments.Add(shipment);

        if (onShipmentStarted != null)
            onShipmentStarted(shipment);

        // Unregisters itself
        shipment.onShipmentCompleted += UnregisterShipment;
    }

    private void UnregisterShipment(Shipment shipment)
    {
    }

    public HashSet<Shipment> GetShipments()
    {
        return new HashSet<Shipment>(shipments);
    }

    public List<float> GetReliabilityHistory()
    {
        return new List<float>(ReliabilityHistory);
    }

    public override string ToString()
    {
        return Order + ", Status: " + Status.ToString().PadLeft(10) + ", ArrivedTEU: " + ArrivedTEU.ToString("D3") + ", ExpectedTEU: " + ExpectedTEU.ToString("D3") + ", Reliability: " + Reliability;
    }
}
