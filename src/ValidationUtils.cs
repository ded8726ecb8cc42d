using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Checks a loaded ScenarioCollection and writes one ERROR line per problem, plus a SUCCESS line
/// per provider or scenario that passed. Checking keeps going after an error, so one run reports
/// every problem it can find rather than stopping at the first.
/// </summary>
public class ValidationUtils
{
	/// <summary>
	/// Returns false if any check failed. A null collection gives a single structure error. An
	/// empty providers or scenarios list is an error of its own, and the two lists are checked
	/// independently of each other.
	/// </summary>
	public static bool ValidateScenarioCollection(ScenarioCollection scenarioCollection, StreamWriter writer)
	{
		bool validFile = true;

		// Collects every provider ID seen, so that scenarios and status updates further down can
		// be checked against it. It is filled in full before any scenario is looked at, which is
		// why providers must be validated first.
		List<string> providerIDs = new List<string>();

		if (scenarioCollection != null)
		{

			if (scenarioCollection.providers.Count > 0)
			{

				foreach (Provider provider in scenarioCollection.providers)
				{
					bool thisLSPvalid = true;
					
					// Check if provider loaded correctly
					if (provider == null)
					{
						writer.WriteLine("ERROR: A provider did not load correctly.");
						validFile = false;
						thisLSPvalid = false;
						// A null provider has no fields to check, so it is skipped. Its ID never
						// reaches providerIDs.
						continue;
					}
					
					// Check if name is correct
					if (provider.name == null || provider.name == string.Empty)
					{
						writer.WriteLine("ERROR: A provider has no name.");
						validFile = false;
						thisLSPvalid = false;
					}

					// Check if ID is correct
					if (provider.ID == null || provider.ID == string.Empty)
					{
						writer.WriteLine("ERROR: LSP {0} has an invalid ID.", provider.name);
						validFile = false;
						thisLSPvalid = false;
					}
					else // Add to list of all IDs (they have to be unique)
					{
						// Together with the Add just below, this puts a valid ID into the list
						// twice. An empty or null ID is still added once by the line below.
						// Contains-based lookups are not affected by the duplicates.
						providerIDs.Add(provider.ID);
					}
					// Add the ID to the list even if it's empty - for error check later on
					providerIDs.Add(provider.ID);

					// Check if arrival or departure days are present
					if (provider.GetDepartureDays().Count <= 0)
					{
						writer.WriteLine("ERROR: LSP {0} has no departure days.", provider.name);
						validFile = false;
						thisLSPvalid = false;
					}

					if (provider.GetArrivalDays().Count <= 0)
					{
						writer.WriteLine("ERROR: LSP {0} has no arrival days.", provider.name);
						validFile = false;
						thisLSPvalid = false;
					}

					// Check last mile days, but only if the provider offers last mile
					if (provider.daysUnderwayLastMileToShow < 0 && provider.IsOptionAvailable(ContractOption.IncludingLastMile))
					{
						writer.WriteLine("ERROR: LSP {0} has a negative number of last mile days.", provider.name);
						validFile = false;
						thisLSPvalid = false;
					}

					//
					// Last mile
					//
					bool providesLastMileOnly = (provider.routeEnum == RouteType.NorthToDesti || provider.routeEnum == RouteType.SouthToDesti);
					// The four route groups are mutually exclusive. Only Invalid falls outside all
					// of them and has no costLastMile rule applied to it.
					bool providesNoLastMile = (provider.routeEnum == RouteType.PortToNorth || provider.routeEnum == RouteType.PortToSouth);
					bool alwaysProvidesLastMile = (provider.routeEnum == RouteType.PortToDestiViaNorth || provider.routeEnum == RouteType.PortToDestiViaSouth);
					// "Last-mile" direct from port to desti
					bool providesDirectLastMile = (provider.routeEnum == RouteType.PortToDestiDirect);

					// The convention used here is that costLastMile = -1, or any negative value,
					// disables the last-mile option, and a value >= 0 enables it, with 0 meaning
					// it is included at no extra cost.
					if (providesDirectLastMile && provider.costLastMile >= 0)
					{
						writer.WriteLine("ERROR: LSP {0} travels directly from port to desti, which isn't considered a last mile. Therefore, set its cost as 'baseCost' and set 'costLastMile' to -1.", provider.name, provider.routeEnum);
						validFile = false;
						thisLSPvalid = false;
					}

					if (providesNoLastMile && provider.costLastMile >= 0)
					{
						writer.WriteLine("ERROR: LSP {0} doesn't deliver last mile, only {1}. For such LSPs, set 'costLastMile' to -1 to disable the option.", provider.name, provider.routeEnum);
						validFile = false;
						thisLSPvalid = false;
					}

					if (providesLastMileOnly && provider.costLastMile >= 0)
					{
						writer.WriteLine("ERROR: LSP {0} delivers last mile only. For such LSPs, set its cost as 'baseCost'. Set 'costLastMile' to -1 to disable the option.", provider.name);
						validFile = false;
						thisLSPvalid = false;
					}

					if (alwaysProvidesLastMile && provider.costLastMile < 0)
					{
						writer.WriteLine("ERROR: LSP {0} provides last mile, thus 'costLastMile' should be >= 0. If last mile is always included, set 'costLastMile' to 0. Otherwise fill in a value.", provider.name, provider.routeEnum);
						validFile = false;
						thisLSPvalid = false;
					}

					//
					// Simulation options
					//
					
					// Go through each contract option. The validation is based on "days underway to show"
					foreach (ScheduleEntry entry in provider.GetArrivalDays())
					{
						// Check that baseCost doesn't have invalid negative number
						if (entry.baseCost < 0)
						{
							writer.WriteLine("ERROR: LSP {0}'s contract has an option with negative base cost.", provider.name);
							validFile = false;
							thisLSPvalid = false;
						}

						// Check that days underway to show is positive
						if(entry.daysUnderwayToShow < 0)
						{
							writer.WriteLine("ERROR: LSP {0}'s contract has an option for a negative amount of days.", provider.name);
							validFile = false;
							thisLSPvalid = false;
						}
						
						// Check that each contract option has modalities configured
						if (entry.simulationOptions.Count <= 0)
						{
							writer.WriteLine("ERROR: LSP {0} has no modalities configured for {1} days underway.", provider.name, entry.daysUnderwayToShow);
							validFile = false;
							thisLSPvalid = false;
						}
						
						// Go through all modalities in that contract
						foreach (ScheduleModality modal in entry.simulationOptions)
						{
							// Check that the days underway to show is larger or equal to the scheduled duration
							if (modal.daysUnderwayBase + modal.daysUnderwayLastMile > entry.daysUnderwayToShow + provider.daysUnderwayLastMileToShow)
							{
								// A modality runs over the shown time when its simulated days
								// exceed the shown days. For example, a contract showing 10 + 2
								// days fails for a modality taking 9 + 4 = 13, because 13 > 12.
								writer.WriteLine("ERROR: LSP {0}: the contract shows {1} days underway + {2} days last mile, but {3} takes {4} + {5} in the simulation. It would always be too late.", provider.name, entry.daysUnderwayToShow, provider.daysUnderwayLastMileToShow, modal.modalityEnum.ToString(), modal.daysUnderwayBase, modal.daysUnderwayLastMile);
								validFile = false;
								thisLSPvalid = false;
							}

							// Check that weight is positive
							if (modal.weight <= 0)
							{
								// The weight has to be positive. Zero or negative weights are
								// rejected here.
								writer.WriteLine("ERROR: LSP {0}: for {1} days underway {2} has a 'weight' of <= 0, but the weight must be positive.", provider.name, entry.daysUnderwayToShow, modal.modalityEnum.ToString());
								validFile = false;
								thisLSPvalid = false;
							}
						}
					}
					

					//
					// CO2
					//
					// Check that all the modalities in the modalities list are present in the CO2 spec
					List<RouteEdge> edges = new List<RouteEdge>();

					// Fills edges with the legs of this provider's route. The CO2 checks below
					// need data for each of those legs.
					RouteConversion.RouteToEdges(provider.routeEnum, edges);

					HashSet<Modality> modalities = provider.GetModalities();

					foreach (RouteEdge edge in edges)
					{
						switch (edge)
						{
							// On last-mile edges only truck CO2 is required, whatever other
							// modalities the provider has.
							case RouteEdge.PortToDesti:
							case RouteEdge.NorthToDesti:
							case RouteEdge.SouthToDesti:
	                        {
								// Only check trucking on last mile edges
								if (!provider.HasCO2Usage(edge, Modality.Truck))
								{
									writer.WriteLine("ERROR: LSP {0} is missing CO2 specification for {1} on {2}", provider.name, Modality.Truck, edge);
									thisLSPvalid = false;
									validFile = false;
								}
								break;
	                        }
							default:
							{
								// Check that CO2 data is complete
								foreach (Modality modality in modalities)
								{
									if (!provider.HasCO2Usage(edge, modality))
									{
										writer.WriteLine("ERROR: LSP {0} is missing CO2 specification for {1} on {2}", provider.name, modality, edge);
										validFile = false;
										thisLSPvalid = false;
									}
								}

								// check that trucking CO2 data is complete, as it is needed if trucking can be added in case of hindrance
								if (!modalities.Contains(Modality.Truck) && provider.costTruckingInCaseOfHindrance >= 0 && !provider.HasCO2Usage(edge, Modality.Truck))
								{
									writer.WriteLine("ERROR: LSP {0} is missing CO2 specification for {1} on {2}. Required due to providing trucking in case of hindrance.", provider.name, Modality.Truck, edge);
									thisLSPvalid = false;
									validFile = false;
								}
								break;
	                        }
						}
					}
					
					if (thisLSPvalid)
					{
						writer.WriteLine("SUCCESS: Provider {0} loaded without problems", provider.name);
					}
				}	
			}
			else
			{
				writer.WriteLine("ERROR: no providers loaded");
				validFile = false;
			}
			
			if (scenarioCollection.scenarios.Count > 0)
			{
				// Scenarios are identified by their position in the list. Every path through the
				// loop body has to increment scIndex, including the early continues.
				int scIndex = 0;
				
				foreach (Scenario sc in scenarioCollection.scenarios)
				{
					// To be set to false in checks below
					bool thisScenarioValid = true;
					
					// Check if scenario loaded correctly
					if (sc == null)
					{
						writer.WriteLine("ERROR: Scenario {0} did not load correctly", scIndex);
						validFile = false;
						thisScenarioValid = false;
						scIndex++;
						continue;
					}
					
					// Check if general config loaded correctly
					ScenarioConfig config = sc.general;
					if (config == null)
					{
						writer.WriteLine("ERROR: Scenario {0}'s general info did not load correctly. This indicates a missing or invalid file.", scIndex);
						validFile = false;
						thisScenarioValid = false;
						scIndex++;
						continue;
					}
					
					// Check that orders don't contain invalid negative numbers (weekDeactivate can be negative, meaning it's always active. weekActivate can't)
					foreach (Order o in sc.orders)
					{
						// Check that Announce < Activate < Deactivate
						if (o.weekAnnounce > o.weekActivate)
						{
							writer.WriteLine("ERROR: Scenario {0} has an order where 'weekAnnounce' > 'weekActivate'. The order must be announced before activating.", scIndex);
							validFile = false;
							thisScenarioValid = false;
						}
						
						if (o.weekActivate > o.weekDeactivate)
						{
							writer.WriteLine("ERROR: Scenario {0} has an order where 'weekActivate' > 'weekDeactivate'. The order must be activating before deactivating.", scIndex);
							validFile = false;
							thisScenarioValid = false;
						}

						// Check that number of weekly TEU is positive
						if (o.weeklyTEU <= 0)
						{
							writer.WriteLine("ERROR: Scenario {0} has an order where 'weeklyTEU' <= 0. The number of weekly TEU must be positive.", scIndex);
							validFile = false;
							thisScenarioValid = false;
						}
							

					}
					
					foreach (NewsItem n in sc.newsItems)
					{
					}
					
					foreach (CEOMessage ceoMessage in sc.ceoMessages)
					{
					}
					
					// Check that incidents don't contain invalid negative numbers
					List<string> incidentIDs = new List<string>();
					foreach (Incident i in sc.incidents)
					{
						// Check that the ID is correct
						if (i.ID == null || i.ID == string.Empty)
						{
							writer.WriteLine("ERROR: Scenario {0} has an incident with no 'ID' specified. Please give the incident a unique ID", scIndex);
							validFile = false;
							thisScenarioValid = false;
						}
						else
						{
							incidentIDs.Add(i.ID);
						}

						if (i.edges.Count == 0)
						{
							writer.WriteLine("ERROR: In scenario {0}, incident {1} 'edges' list is empty. You must add an edge.", scIndex, i.ID);
							validFile = false;
							thisScenarioValid = false;
						}
						if (i.modalities.Count == 0)
						{
							writer.WriteLine("ERROR: Scenario {0}, incident {1} 'modalities' list is empty. You must add a modality.", scIndex, i.ID);
							validFile = false;
							thisScenarioValid = false;
						}
						if (i.daysDelay < 0)
						{
							writer.WriteLine("ERROR: Scenario {0}, incident {1} has negative 'daysDelay'. The delay must be 0 or positive.", scIndex, i.ID);
							validFile = false;
							thisScenarioValid = false;
						}
						if (i.weekDeactivate < i.weekActivate)
						{
							writer.WriteLine("ERROR: Scenario {0}, incident {1}'s 'weekDeactivate' is before 'weekActivate'. It must come after.", scIndex, i.ID);
							validFile = false;
							thisScenarioValid = false;
						}
					}
					
					// Check that all LSPs indicated in providerIDs exist
					foreach (string providerID in sc.providerIDs)
					{
						// Provider IDs are shared across all scenarios. A null or empty providerID
						// can still pass, because an empty provider ID was added to the list
						// above.
						if (!providerIDs.Contains(providerID))
						{
							writer.WriteLine("ERROR: Scenario {0} lists an invalid 'providerID' {1}. Make sure a provider exists with that ID.", scIndex, providerID);
							validFile = false;
							thisScenarioValid = false;
						}
					}
					
					// Check that incidents indicated in updates exist
					foreach (StatusUpdateTemplate u in sc.updates)
					{
						if (!incidentIDs.Contains(u.incidentID))
						{
							writer.WriteLine("ERROR: Status update {0}-{1} lists an invalid 'incidentID' {0}. Make sure an incident exists with that ID.", u.incidentID, string.Join(", ", u.providerIDs));
							validFile = false;
							thisScenarioValid = false;
						}
						
						// Incidents must list 1 or more providers
						if (u.providerIDs.Count == 0)
						{
							writer.WriteLine("ERROR: Status update {0} has no providerIDs listed", u.incidentID);
							validFile = false;
							thisScenarioValid = false;
						}
						
						// Check that the providers listed exist
						foreach (string providerID in u.providerIDs)
						{
							if (!providerIDs.Contains(providerID))
							{
								writer.WriteLine("ERROR: Status update {0} lists an invalid 'providerID' {1}. Make sure a provider exists with that ID.", u.incidentID, providerID);
								validFile = false;
								thisScenarioValid = false;
							}
						}
					}
					
					if (thisScenarioValid)
					{
						writer.WriteLine("SUCCESS: Scenario {0} loaded without problems.", scIndex);
					}
					
					scIndex++;
				}	
			}
			else
			{
				writer.WriteLine("ERROR: No scenarios loaded.");
				validFile = false;
			}
		}
		else
		{
			writer.WriteLine("ERROR: file contents did not have a valid structure");
			validFile = false;
		}
		
		return validFile;
	}
}
