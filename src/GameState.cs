/*
 * Acts as the central store for the provider, order, incident, shipment, status update and CEO
 * message states of a running game, and hands out copies of those collections. Registration adds
 * entries, keyed by their static data object where a dictionary is used. GetRoundStats walks
 * orders, shipments and the contracts reached through shipments to fill per-product RoundStats,
 * then adds cost, CO2 and workload figures from GameScoring. RequestUpdateFromProvider stamps a
 * provider's status updates for a contract with the current clock date, raises GameEvents and
 * records logged player actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;

/// <summary>
/// This serves as the central store of all shipments, containers etc. that are part of the game.
/// </summary>
public class GameState : MonoBehaviour
{
    /// <summary>
    /// Dictionary.Add in the Register methods throws on a key that is already present, so each
    /// Provider, Incident and Order can be registered once.
    /// </summary>
    private readonly Dictionary<Provider, ProviderState> providerStates = new Dictionary<Provider, ProviderState>();
    private readonly Dictionary<Incident, IncidentState> incidentStates = new Dictionary<Incident, IncidentState>();
    private readonly Dictionary<Order, OrderState> orderStates = new Dictionary<Order, OrderState>();
    /// <summary>
    /// The HashSets silently ignore a repeated Add of the same object.
    /// </summary>
    private readonly HashSet<CEOMessageState> ceoMessageStates = new HashSet<CEOMessageState>();
    private readonly HashSet<Shipment> shipments = new HashSet<Shipment>();
    private readonly HashSet<StatusUpdate> statusUpdates = new HashSet<StatusUpdate>();
    /// <summary>
    /// Kept apart from statusUpdates, so unregistering an update does not clear its started mark.
    /// </summary>
    private readonly HashSet<StatusUpdate> startedStatusUpdates = new HashSet<StatusUpdate>();

    /// <summary>
    /// Builds per-product round statistics in several passes: order totals, per-shipment trucking
    /// and insurance flags, per-contract option choices, then arrival ratios and cost, emission and
    /// desk-time figures for every ProductType value.
    /// </summary>
    public RoundStats GetRoundStats(GameScoring scoring)
    {
        RoundStats roundStats = new RoundStats();

        foreach (OrderState orderState in orderStates.Values)
        {
            ProductType productEnum = orderState.Order.productTypeEnum;
            roundStats.productStats[productEnum].totalOrders++;
            roundStats.productStats[productEnum].totalTEU += orderState.Order.TotalTEU;
        }

        // Foreach Shipment
        HashSet<ContractState> usedContracts = new HashSet<ContractState>();
        // Contracts are collected into a set first, so a contract shared by several shipments is
        // counted once in the per-contract pass below.
        foreach (Shipment shipment in shipments)
        {
            // Get all contracts that are associated to a shipment
            foreach (ContractState contractState in shipment.AllContracts)
            {
                usedContracts.Add(contractState);
            }
        }
        // Trucking and insurance triggers are counted per shipment, not per contract.
        foreach (Shipment shipment in shipments)
        {
            ProductType productEnum = shipment.Order.productTypeEnum;

            if (shipment.IsTruckingTriggered)
                roundStats.productStats[productEnum].truckingTriggered++;

            if (shipment.HasEverTriggeredInsurance)
                roundStats.productStats[productEnum].insuranceTriggered++;
        }
        // Contract options are counted from contracts actually used by a shipment; a confirmed
        // contract that carried no shipment adds nothing.
        foreach (ContractState contract in usedContracts)
        // Foreach contracts
        {
            ProductType productEnum = contract.Order.productTypeEnum;

            roundStats.productStats[productEnum].IncrementProviderUsedCount(contract.Provider, 1);

            // Increase Last miles chosen
            if (contract.IsOptionChecked(ContractOption.IncludingLastMile))
                roundStats.productStats[productEnum].lastMileChosen++;

            //Increase insurance chosen
            if (contract.IsOptionChecked(ContractOption.InsuranceAgainstLateArrival))
                roundStats.productStats[productEnum].insuranceChosen++;

            //Increase trucking chosen
            if (contract.IsOptionChecked(ContractOption.TruckingInCaseOfHindrance))
                roundStats.productStats[productEnum].truckingChosen++;

            //Increase track and trace chose
            if (contract.Provider.communicationLevelEnum == CommunicationLevel.TrackAndTrace)
                roundStats.productStats[productEnum].trackTraceChosen++;
        }

        // Foreach product
        foreach (ProductType productEnum in Enum.GetValues(typeof(ProductType)))
        {
            // Per-product tallies, reset for each ProductType value.
            int arrivedShipments = 0;
            int arrivedLateShipments = 0;
            int missingShipments = 0;

            int arrivedTEU = 0;
            int arrivedLateTEU = 0;
            int missingTEU = 0;

            // Foreach shipment
            foreach (Shipment shipment in shipments)
            {
                if (shipment.Order.productTypeEnum != productEnum)
                    continue;

                // A completed shipment counts as on time or late; any shipment not completed
                // counts as missing.
                if (shipment.IsCompleted)
                {
                    if (!shipment.IsTooLate)
                    {
                        // ArrivedOnTime
                        arrivedShipments++;
                        arrivedTEU += shipment.NumTEU;
                    }
                    else
                    {
                        // ArrivedTooLate
                        arrivedLateShipments++;
                        arrivedLateTEU += shipment.NumTEU;
                    }
                }
                else
                {
                    // OnWay
                    missingShipments++;
                    missingTEU += shipment.NumTEU;
                }
            }

            // Shipments
            if (arrivedShipments + arrivedLateShipments + missingShipments > 0)
            {
                // Example: 6 on time, 2 late and 2 missing gives 6 / 10 = 0.6. The guard leaves
                // the ratio and the counts untouched when the product had no shipments.
                roundStats.productStats[productEnum].percentageShipmentsOnTime =
                    arrivedShipments / (float)(arrivedShipments + arrivedLateShipments + missingShipments);
                roundStats.productStats[productEnum].shipmentsOnTime = arrivedShipments;
                roundStats.productStats[productEnum].shipmentsLate = arrivedLateShipments;
                roundStats.productStats[productEnum].shipmentsMissing = missingShipments;
            }

            // TEUs
            if (arrivedTEU + arrivedLateTEU + missingTEU > 0)
            {
                // Same ratio by TEU volume. Shipments of different size can make this differ from
                // the shipment ratio.
                roundStats.productStats[productEnum].percentageTEUOnTime =
                    arrivedTEU / (float)(arrivedTEU + arrivedLateTEU + missingTEU);
                roundStats.productStats[productEnum].teuOnTime = arrivedTEU;
                roundStats.productStats[productEnum].teuLate = arrivedLateTEU;
                roundStats.productStats[productEnum].teuMissing = missingTEU;
            }

            // Costs
            int costs = scoring.scoreByProduct[productEnum].cost;
            int CO2 = scoring.scoreByProduct[productEnum].CO2;
            // Only arrived TEU (on time plus late) divide the costs; missing TEU are excluded.
            // Example: cost 1000 with 8 on-time and 2 late TEU gives 100 per TEU. With nothing
            // arrived, the divisor becomes 1 and the full cost is reported.
            float TEUs = Mathf.Max(1, arrivedTEU + arrivedLateTEU); // Don't allow division by zero
            float deskTime = Mathf.Round(scoring.scoreByProduct[productEnum].workload);
            roundStats.productStats[productEnum].costs = costs;
            roundStats.productStats[productEnum].costsPerTEU = costs / TEUs;

            // Emissions
            roundStats.productStats[productEnum].emissions = CO2;
            roundStats.productStats[productEnum].emissionsPerTEU = CO2 / TEUs;

            // DeskTime
            roundStats.productStats[productEnum].deskTime = deskTime;
        }

        // The loop above also visits ProductType.None, since Enum.GetValues returns every value.
        // Its workload is additionally stored here as the general workload.
        roundStats.generalWorkload = scoring.scoreByProduct[ProductType.None].workload;
        roundStats.CalculateTotal();
        return roundStats;
    }

    public void RegisterProvider(ProviderState providerState)
    {
        // Throws if the same Provider is registered twice.
        providerStates.Add(providerState.Provider, providerState);
    }

    public ProviderState GetProviderByIndex(int index)
    {
        // A fresh list is built on each call. The index follows the dictionary's enumeration
        // order, and an out-of-range index yields null rather than throwing.
        List<ProviderState> providerStateList = new List<ProviderState>(providerStates.Values);

        if (index < 0 || index >= providerStateList.Count)
            return null;

        return providerStateList[index];
    }

    public ProviderState GetProviderBySubstring(string substring)
    {
        foreach (ProviderState providerState in providerStates.Values)
        {
            // Case-insensitive substring match on the provider name. The first match in
            // enumeration order wins, so a short substring may hit the wrong provider.
            if (providerState.Provider.name.ToLower().Contains(substring.ToLower()))
                return providerState;
        }
        return null;
    }

    public ProviderState GetProviderByID(string providerID)
    {
        foreach (ProviderState providerState in providerStates.Values)
        {
            // Unlike the substring lookup, this is an exact, case-sensitive name comparison.
            if (providerState.Provider.name.Equals(providerID))
                return providerState;
        }
        return null;
    }

    public ProviderState GetProviderStateByProvider(Provider provider)
    {
        // The dictionary indexer throws KeyNotFoundException for a provider that was never
        // registered; use the other lookups when a null result is wanted.
        return providerStates[provider];
    }

    public void RegisterOrder(OrderState orderState)
    {
        // Throws if an OrderState for the same Order is already registered.
        orderStates.Add(orderState.Order, orderState);
    }

    public void UnregisterOrder(OrderState orderState)
    {
    }

    public OrderState GetOrderByIndex(int index)
    {
        List<OrderState> orderStateList = new List<OrderState>(orderStates.Values);

        if (index < 0 || index >= orderStateList.Count)
            return null;

        return orderStateList[index];
    }

    public OrderState GetOrderStateByOrder( Order order )
    {
        // Throws KeyNotFoundException for an order that was never registered.
        return orderStates[order];
    }

    public void RegisterIncident(IncidentState incidentState)
    {
        // Throws if an IncidentState for the same Incident is already registered.
        incidentStates.Add(incidentState.Incident, incidentState);
    }

    public void UnregisterIncident(IncidentState incidentState)
    {
    }

    public IncidentState GetIncidentByID(String incidentID)
    {
        foreach (IncidentState incidentState in incidentStates.Values)
        {
            // Linear scan returning the first incident whose ID equals the argument, or null.
            if (incidentState.Incident.ID.Equals(incidentID))
                return incidentState;
        }
        return null;
    }

    public void RegisterShipment(Shipment shipment)
    {
        // Registering the same shipment again has no effect.
        shipments.Add(shipment);
    }

    public void UnregisterShipment(Shipment shipment)
    {
    }

    public void RegisterStatusUpdate( StatusUpdate update )
    {
        statusUpdates.Add( update );
    }

    public void UnregisterStatusUpdate( StatusUpdate update )
    {
        // Only removes from statusUpdates. A started mark in startedStatusUpdates remains, so
        // HasStatusUpdateStarted still returns true afterwards.
        statusUpdates.Remove( update );
    }

    public void MarkStatusUpdateStarted( StatusUpdate update )
    {
        startedStatusUpdates.Add( update );
    }

    public bool HasStatusUpdateStarted( StatusUpdate update )
    {
        return startedStatusUpdates.Contains( update );
    }

    /// <summary>
    /// Returns the first registered update matching both provider and incident, or null. The
    /// provider is compared with Equals and the incident with the != operator.
    /// </summary>
    public StatusUpdate GetUpdateFromProviderForIncident( ProviderState providerState, Incident incident )
    {
        foreach ( StatusUpdate update in statusUpdates )
        {
            if ( !update.Provider.Equals( providerState.Provider ) )
                continue;

            if ( update.Incident != incident )
                continue;
            
            return update;
        }

        return null;
    }

    /// <summary>
    /// Tries to request status updates from provider.
    /// Note: Though incomprehensible from the name, this actually alters game state.
    /// </summary>
    /// <returns>True if any status updates were requested for this contract and provider. False otherwise. </returns>
    public bool RequestUpdateFromProvider( ContractState contractState, ProviderState providerState )
    {
        // The date is read once, so every update retrieved in this call gets the same week and
        // day.
        Date currentDate = GameClock.Get().Date;
        List<StatusUpdateState> retrievableUpdates = providerState.GetStatusUpdatesForContract( contractState );

        // True when at least one update was retrieved for the first time by this call.
        bool foundNewlyRetrieved = false;
        // Ends up as the last already-retrieved update in list order; it is only used when no new
        // update is found.
        StatusUpdateState previouslyRetrievedUpdate = null;
        foreach ( StatusUpdateState updateState in retrievableUpdates )
        {
            // Notify event handlers of newly available updates
            if ( !updateState.IsRetrieved() )
            {
                // Marking here makes any later call treat this update as previously retrieved, so
                // each update is announced as new at most once.
                updateState.MarkAsRetrieved( currentDate.week, currentDate.day );

                if ( GameEvents.Get().onStatusUpdateAvailable != null )
                    GameEvents.Get().onStatusUpdateAvailable( updateState );

                foundNewlyRetrieved = true;

                // The trailing true flags this log entry as a first-time retrieval.
                LoggedEvents.Get().AddEvent( new PlayerAction_StatusUpdateRequested( providerState.Provider, contractState.OrderState, contractState, updateState, true ) );
            }
            // Keep track of previously retrieved
            else
                previouslyRetrievedUpdate = updateState;
        }

        // Tell the listeners that if there were no new updates, were the last available was
        if ( !foundNewlyRetrieved )
        {
            // With nothing new, listeners are shown the last previously retrieved update again,
            // and the request is logged with false.
            if ( previouslyRetrievedUpdate != null )
            {
                if ( GameEvents.Get().onStatusUpdateAvailable != null )
                {
                    GameEvents.Get().onStatusUpdateAvailable( previouslyRetrievedUpdate );
                }

                LoggedEvents.Get().AddEvent( new PlayerAction_StatusUpdateRequested( providerState.Provider, contractState.OrderState, contractState, previouslyRetrievedUpdate, false ) );
            }
            else
            {
                // No updates at all for this contract: the request is still logged, with a null
                // update.
                LoggedEvents.Get().AddEvent( new PlayerAction_StatusUpdateRequested( providerState.Provider, contractState.OrderState, contractState, null, false ) );
            }
        }

        // Reports whether any retrievable update exists, not whether a new one was found. Example:
        // two updates both already retrieved yield true with no new retrieval.
        return retrievableUpdates.Count > 0;
    }

    public void RegisterCEOMessage(CEOMessageState ceoMessageState)
    {
        ceoMessageStates.Add(ceoMessageState);
    }

    /// <summary>
    /// Only incidents in Active status are considered; Pending and Ended ones are skipped. Every
    /// matching incident is returned in the set.
    /// </summary>
    public HashSet<IncidentState> FindIncidentAffectingProviderAndRoute(Provider provider, Location departureNode, Location destinationNode)
    {
        HashSet<IncidentState> foundIncidents = new HashSet<IncidentState>();

        foreach (IncidentState incidentState in GetIncidentStates())
        {
            if (incidentState.Status != IncidentStatus.Active)
                continue;

            if (incidentState.Incident.AffectsProviderAndRoute(provider, departureNode, destinationNode))
                foundIncidents.Add(incidentState);
        }

        return foundIncidents;
    }

    public IncidentState FindIncidentAffectingProviderRouteAndModality
        (Provider provider, Location departureNode, Location destinationNode, Modality modality)
    {
        // Returns the first active matching incident in enumeration order, or null when none
        // matches.
        foreach (IncidentState incidentState in GetIncidentStates())
        {
            if (incidentState.Status != IncidentStatus.Active)
                continue;

            if (incidentState.Incident.AffectsProviderRouteAndModality(provider, departureNode, destinationNode, modality))
                return incidentState;
        }

        return null;
    }

    #region GetEverything

    public HashSet<Provider> GetProviders()
    {
        // Each getter in this region returns a new collection, so callers can change it without
        // altering the stored state.
        return new HashSet<Provider>(providerStates.Keys);
    }

    public HashSet<ProviderState> GetProviderStates()
    {
        return new HashSet<ProviderState>(providerStates.Values);
    }

    public HashSet<Order> GetOrders()
    {
        return new HashSet<Order>(orderStates.Keys);
    }

    public HashSet<OrderState> GetOrderStates()
    {
        return new HashSet<OrderState>(orderStates.Values);
    }

    public HashSet<Incident> GetIncidents()
    {
        return new HashSet<Incident>(incidentStates.Keys);
    }

    public HashSet<IncidentState> GetIncidentStates()
    {
        return new HashSet<IncidentState>(incidentStates.Values);
    }

    public HashSet<Shipment> GetShipments()
    {
        return new HashSet<Shipment>(shipments);
    }

    public HashSet<StatusUpdate> GetStatusUpdates()
    {
        return new HashSet<StatusUpdate>(statusUpdates);
    }

    public HashSet<ContractState> GetContracts()
    {
        // Contracts are gathered through the orders. OrderState only holds contracts passed to
        // RegisterContract, which ConfirmContract calls, and drops each one when it stops.
        // Contracts still being created or already stopped are therefore absent.
        HashSet<ContractState> result = new HashSet<ContractState>();

        foreach (OrderState orderState in orderStates.Values)
        {
            foreach (ContractState contractState in orderState.GetContracts())
            {
                result.Add(contractState);
            }
        }

        return result;
    }

    public HashSet<CEOMessageState> GetCEOMessages()
    {
        return new HashSet<CEOMessageState>(ceoMessageStates);
    }

    #endregion
}
