using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Represents an incident on the game map. Most incidents should only be able to occur on specific routes, different modalities or for specific providers.
/// </summary>
[Serializable]
public class Incident
{
    public string ID;
    public int weekActivate;
    public int weekDeactivate;
    public int daysDelay;
    public bool blocksTraffic;
    /// <summary>
    /// Which modalities this incident may affect. Should be combined with the route edges for maximum effect.
    /// </summary>
    public List<ModalityWrapper> modalities = new List<ModalityWrapper>();
    /// <summary>
    /// The route edges that are affected by this incident. Combine with modalities for maximum effect.
    /// </summary>
    public List<RouteEdgeWrapper> edges = new List<RouteEdgeWrapper>();
    /// <summary>
    /// The providers that this incident affects. If empty, all providers with the correct modality and route are affected.
    /// </summary>
    public List<string> specificProviderIDs = new List<string>();

    /// <summary>
    /// Must run before any route or modality check, because those read the parsed enum fields.
    /// </summary>
    public void Preprocess()
    {
        foreach (ModalityWrapper modality in modalities) modality.Preprocess();
        foreach (RouteEdgeWrapper edge in edges) edge.Preprocess();
    }

    public override string ToString()
    {
        // The lists are formatted with List's ToString, so they show as type names, not as their
        // contents.
        return string.Format("Incident: weeks {0}-{1}, modalities {2}, route {3}, {4} days delay, blocks traffic: {5}", weekActivate, weekDeactivate, modalities, edges, daysDelay, blocksTraffic);
    }

    /// <summary>
    /// Gets a set of all nodes that are affected by this incident - either as a start, a destination or an intermediate node.
    /// </summary>
    /// <returns>The HashSet of all affected nodes.</returns>
    public HashSet<Location> GetAffectedLocations()
    {
        HashSet<Location> locations = new HashSet<Location>();

        foreach (RouteEdgeWrapper edge in edges)
        {
            // Edges not listed in this switch add no locations.
            switch (edge.routeEdgeEnum)
            {
                case RouteEdge.PortToDesti:
                    locations.Add(Location.Port);
                    locations.Add(Location.Desti);
                    break;

                case RouteEdge.PortToSouth:
                    locations.Add(Location.Port);
                    locations.Add(Location.South);
                    break;

                case RouteEdge.SouthToDesti:
                    locations.Add(Location.South);
                    locations.Add(Location.Desti);
                    break;

                case RouteEdge.PortToNorth:
                    locations.Add(Location.Port);
                    locations.Add(Location.North);
                    break;

                case RouteEdge.NorthToDesti:
                    locations.Add(Location.North);
                    locations.Add(Location.Desti);
                    break;
            }
        }

        return locations;
    }

    /// <summary>
    /// Gets if an active contract is affected by this incident.
    /// </summary>
    /// <returns><c>true</c>, if this incident affects the provider and route, <c>false</c> otherwise.</returns>
    public bool AffectsContract(ContractState contract)
    {
        var provider = contract.Provider;

        // First check if this incident applies to this provider
        if (specificProviderIDs.Count > 0 && !specificProviderIDs.Contains(provider.ID))
        {
            return false;
        }

        // Check if route edges match
        HashSet<Location> affectedLocations = GetAffectedLocations();

        // The provider's departure node must be one of the incident's locations.
        if (!affectedLocations.Contains(provider.nodeDepartureEnum))
        {
            return false;
        }

        // Rejects when neither the destination nor the intermediate node, if any, is affected.
        if (!affectedLocations.Contains(provider.nodeDestinationEnum) && (provider.nodeIntermediateEnum == Location.None || !affectedLocations.Contains(provider.nodeIntermediateEnum)))
        {
            return false;
        }

        // Check if modalities match
        HashSet<Modality> incidentModalities = new HashSet<Modality>();

        foreach (ModalityWrapper wrapper in modalities)
        {
            incidentModalities.Add(wrapper.modalityEnum);
        }

        HashSet<Modality> providerModalities = provider.GetModalities();

        // Any one shared modality is enough for a match.
        foreach (Modality modality in providerModalities)
        {
            if (incidentModalities.Contains(modality))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets if this incident could affect a provider and route (only considers the incident itself; ignores active state, modality and more).
    /// </summary>
    /// <returns><c>true</c>, if route is affected, <c>false</c> otherwise.</returns>
    /// <param name="provider">Provider.</param>
    /// <param name="departureNode">Departure node.</param>
    /// <param name="arrivalNode">Arrival node.</param>
    public bool AffectsProviderAndRoute(Provider provider, Location departureNode, Location arrivalNode)
    {
        // First check if this incident applies to this provider
        if (specificProviderIDs.Count > 0 && !specificProviderIDs.Contains(provider.ID))
        {
            return false;
        }

        // Check if route edges match
        HashSet<Location> affectedLocations = GetAffectedLocations();

        // Only checks that both nodes appear among the affected locations, so they can come from
        // different edges; modality is not checked.
        return affectedLocations.Contains(departureNode) && affectedLocations.Contains(arrivalNode);
    }

    /// <summary>
    /// Gets if this incident could affect a provider and route with a specific modality (only considers the incident itself; ignores active state)
    /// </summary>
    /// <returns><c>true</c>, if route is affected, <c>false</c> otherwise.</returns>
    /// <param name="provider">Provider.</param>
    /// <param name="departureNode">Departure node.</param>
    /// <param name="arrivalNode">Arrival node.</param>
    public bool AffectsProviderRouteAndModality(Provider provider, Location departureNode, Location arrivalNode, Modality modality)
    {
        // First check if this incident applies to this provider
        if (specificProviderIDs.Count > 0 && !specificProviderIDs.Contains(provider.ID))
        {
            return false;
        }

        // Check if modalities match
        HashSet<Modality> incidentModalities = new HashSet<Modality>();

        foreach (ModalityWrapper wrapper in modalities)
        {
            incidentModalities.Add(wrapper.modalityEnum);
        }

        // Check if route edges match
        HashSet<Location> affectedLocations = GetAffectedLocations();

        // Like AffectsProviderAndRoute, but the given modality must also be one the incident
        // lists.
        return affectedLocations.Contains(departureNode) && affectedLocations.Contains(arrivalNode) && incidentModalities.Contains(modality);
    }
}
