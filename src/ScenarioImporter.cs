/*
 * Reads scenario collections once per process into the static scenarios list and, on each
 * initialization, builds the selected scenario's runtime state inside the simulation. The first
 * OnInitialize parses the baked tutorial JSON with scenario ID 0 and the main collection file with
 * IDs from 1. Each collection is preprocessed, validated into a check file, and then gets its
 * providers linked, its first weeks set and its items numbered. The chosen scenario's providers,
 * orders, incidents, news items, status updates and CEO messages are wrapped in state objects,
 * scheduled as date tasks and wired to GameEvents, followed by a round-end task. LoadScenario only
 * stores the static index and loads scene 1, and a later initialization builds from that index.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using System;
using System.IO;
using UnityEngine.SceneManagement;

public class ScenarioImporter : SingletonBehaviour<ScenarioImporter>
{
    /// <summary>
    /// In the editor, editorUseLiveScenario switches reading from the test paths to the live paths.
    /// </summary>
    [Header("Testing")]
    public bool editorUseLiveScenario;
    /// <summary>
    /// Read only in the editor and only on the first load; an index past the end of scenarios
    /// throws when the scenario is picked.
    /// </summary>
    public int editorInitialScenarioIndex;

    /// <summary>
    /// OnInitialize passes each of these through AlvaBex.FindObjectIfNull; if any of them is still
    /// null afterwards, setup stops before building.
    /// </summary>
    [Header("References")]
    public GameSimulation simulation;
    public GameEvents events;
    public LoggedEvents loggedEvents;

    /// <summary>
    /// Set only at the very end of a completed build, so it stays null whenever OnInitialize
    /// returns early.
    /// </summary>
    [NonSerialized]
    public Scenario loadedScenario;

	/// <summary>
	/// These are relative paths opened with StreamReader and StreamWriter, so they resolve against
	/// the process working directory; each .check.txt file is overwritten on every import.
	/// </summary>
	[Header("Paths")]
    public string scenarioPathEditor = "Data/TestScenario.json";
    public string scenarioPathLive = "Data/ScenarioCollection.json";
    public string tutorialPath = "Data/TutorialScenario.json";
    public string scenarioValidationPathEditor = "Data/TestScenario.check.txt";
    public string scenarioValidationPathLive = "Data/ScenarioCollection.check.txt";
    public string tutorialValidationPath = "Data/TutorialScenario.check.txt";

    /// <summary>
    /// Static like the scenario list, as only the first scene start reads the collection.
    /// </summary>
    public static string versionName = string.Empty;

    /// <summary>
    /// Index into scenarios of the scenario to build; because it is static, it survives the scene
    /// reload done by LoadScenario.
    /// </summary>
    public static int scenarioID { get; private set; }
    /// <summary>
    /// Set on the first load: true only when the main collection passed validation and holds at
    /// least one scenario.
    /// </summary>
    public static bool AreScenariosLoaded { get; private set; }
    /// <summary>
    /// True only when the baked tutorial passed validation and has at least one scenario.
    /// </summary>
    public static bool IsTutorialLoaded { get; private set; }
    /// <summary>
    /// The tutorial collection is kept as a literal JSON string, so it loads without any file, yet
    /// it goes through the same parsing and validation as the main collection.
    /// </summary>
    private static string tutorialJson = "{ \"versionName\": \"Tutorial\", \"providers\": [ { \"name\": \"Tutorial LSP #1\", \"ID\": \"LSP1\", \"shortName\": \"LSP1\", \"route\": \"PortToNorth\", \"communicationLevel\": 0, \"departureDays\": { \"monday\": false, \"tuesday\": true, \"wednesday\": false, \"thursday\": false, \"friday\": false, \"saturday\": false, \"sunday\": false }, \"daysUnderwayLastMileToShow\": 0, \"arrivalSchedule\": [ { \"daysUnderwayToShow\": 1, \"baseCost\": 100, \"simulationOptions\": [ { \"modality\": \"Truck\", \"daysUnderwayBase\": 1, \"daysUnderwayLastMile\": 0, \"weight\": 100 } ] } ], \"routeCO2\": [ { \"edge\": \"PortToNorth\", \"modality\": \"Truck\", \"CO2\": 2 }, { \"edge\": \"NorthToDesti\", \"modality\": \"Truck\", \"CO2\": 100 } ], \"costLastMile\": -1, \"costTruckingInCaseOfHindrance\": -1, \"costInsuranceAgainstLateDelivery\": -1, \"insuranceMessageTitle\": \"\", \"insuranceMessageBody\": \"\", \"iconID\": \"Icon01\", \"reviewStars\": 3, \"reviewText\": \"\", \"motto\": \"\", \"weekActivate\": 0 }, { \"name\": \"Tutorial LSP #2\", \"ID\": \"LSP2\", \"shortName\": \"LSP2\", \"route\": \"NorthToDesti\", \"communicationLevel\": 0, \"departureDays\": { \"monday\": false, \"tuesday\": false, \"wednesday\": true, \"thursday\": false, \"friday\": false, \"saturday\": false, \"sunday\": false }, \"daysUnderwayLastMileToShow\": 0, \"arrivalSchedule\": [ { \"daysUnderwayToShow\": 1, \"baseCost\": 100, \"simulationOptions\": [ { \"modality\": \"Truck\", \"daysUnderwayBase\": 0, \"daysUnderwayLastMile\": 1, \"weight\": 100 } ] } ], \"routeCO2\": [ { \"edge\": \"NorthToDesti\", \"modality\": \"Truck\", \"CO2\": 20 } ], \"costLastMile\": -1, \"costTruckingInCaseOfHindrance\": -1, \"costInsuranceAgainstLateDelivery\": -1, \"insuranceMessageTitle\": \"\", \"insuranceMessageBody\": \"\", \"iconID\": \"Icon02\", \"reviewStars\": 3, \"reviewText\": \"\", \"motto\": \"\", \"weekActivate\": 0 }, { \"name\": \"Tutorial LSP Direct\", \"ID\": \"DIR\", \"shortName\": \"DIR\", \"route\": \"PortToDestiDirect\", \"communicationLevel\": 2, \"departureDays\": { \"monday\": true, \"tuesday\": true, \"wednesday\": true, \"thursday\": true, \"friday\": true, \"saturday\": false, \"sunday\": false }, \"daysUnderwayLastMileToShow\": 0, \"arrivalSchedule\": [ { \"daysUnderwayToShow\": 1, \"baseCost\": 100, \"simulationOptions\": [ { \"modality\": \"Truck\", \"daysUnderwayBase\": 1, \"daysUnderwayLastMile\": 0, \"weight\": 100 } ] } ], \"routeCO2\": [ { \"edge\": \"PortToDesti\", \"modality\": \"Truck\", \"CO2\": 20 } ], \"costLastMile\": -1, \"costTruckingInCaseOfHindrance\": -1, \"costInsuranceAgainstLateDelivery\": -1, \"insuranceMessageTitle\": \"\", \"insuranceMessageBody\": \"\", \"iconID\": \"Icon03\", \"reviewStars\": 3, \"reviewText\": \"\", \"motto\": \"\", \"weekActivate\": 2 }, { \"name\": \"Tutorial LSP South\", \"ID\": \"STH\", \"shortName\": \"STH\", \"route\": \"PortToDestiViaSouth\", \"communicationLevel\": 2, \"departureDays\": { \"monday\": false, \"tuesday\": true, \"wednesday\": false, \"thursday\": true, \"friday\": false, \"saturday\": false, \"sunday\": false }, \"daysUnderwayLastMileToShow\": 1, \"arrivalSchedule\": [ { \"daysUnderwayToShow\": 2, \"baseCost\": 100, \"simulationOptions\": [ { \"modality\": \"Train\", \"daysUnderwayBase\": 2, \"daysUnderwayLastMile\": 1, \"weight\": 100 } ] } ], \"routeCO2\": [ { \"edge\": \"PortToSouth\", \"modality\": \"Train\", \"CO2\": 30 }, { \"edge\": \"SouthToDesti\", \"modality\": \"Truck\", \"CO2\": 10 } ], \"costLastMile\": 30, \"costTruckingInCaseOfHindrance\": -1, \"costInsuranceAgainstLateDelivery\": -1, \"insuranceMessageTitle\": \"\", \"insuranceMessageBody\": \"\", \"iconID\": \"Icon04\", \"reviewStars\": 3, \"reviewText\": \"\", \"motto\": \"\", \"weekActivate\": 2 } ], \"scenarios\": [ { \"general\": { \"name\": \"Tutorial\", \"message\": \"You will learn the basics here\", \"roundEndWeek\": 4, \"roundEndDay\": \"Monday\", \"workloadTimeScale\": 0.75, \"dayDurationSeconds\": 10.0 }, \"providerIDs\": [ \"LSP1\", \"LSP2\", \"DIR\", \"STH\" ], \"orders\": [ { \"productType\": \"HighPriority\", \"weeklyTEU\": 5, \"weekAnnounce\": 0, \"weekActivate\": 1, \"weekDeactivate\": 3, \"dayAvailable\": \"Tuesday\", \"dayExpected\": \"Friday\" }, { \"productType\": \"MediumPriority\", \"weeklyTEU\": 4, \"weekAnnounce\": 2, \"weekActivate\": 3, \"weekDeactivate\": 3, \"dayAvailable\": \"Tuesday\", \"dayExpected\": \"Friday\" }, { \"productType\": \"LowPriority\", \"weeklyTEU\": 6, \"weekAnnounce\": 2, \"weekActivate\": 3, \"weekDeactivate\": 3, \"dayAvailable\": \"Wednesday\", \"dayExpected\": \"Friday\" } ], \"incidents\": [ { \"ID\": \"EXAMPLE_INCIDENT\", \"weekActivate\": 1, \"weekDeactivate\": 1, \"daysDelay\": 2, \"blocksTraffic\": false, \"modalities\": [ { \"modality\": \"Truck\" } ], \"edges\": [ { \"routeEdge\": \"NorthToDesti\" } ] }, { \"ID\": \"BRIDGE_INCIDENT\", \"weekActivate\": 2, \"weekDeactivate\": 3, \"daysDelay\": 1, \"blocksTraffic\": false, \"modalities\": [ { \"modality\": \"Truck\" } ], \"edges\": [ { \"routeEdge\": \"PortToDesti\" } ] }, { \"ID\": \"RAIL_INCIDENT\", \"weekActivate\": 2, \"weekDeactivate\": 3, \"daysDelay\": 1, \"blocksTraffic\": false, \"modalities\": [ { \"modality\": \"Train\" } ], \"edges\": [ { \"routeEdge\": \"PortToSouth\" } ] } ], \"newsItems\": [ { \"week\": 0, \"source\": \"Traffic News\", \"title\": \"Example incident\", \"body\": \"For tutorial reasons, during the next week truck traffic between North and Desti will be delayed by two days.\" } ], \"updates\": [ { \"incidentID\": \"EXAMPLE_INCIDENT\", \"providerIDs\": [ \"LSP2\" ], \"ifNoDelayTitle\": \"\", \"ifNoDelayBody\": \"\", \"ifDelayedTitle\": \"Shipment delayed\", \"ifDelayedBody\": \"Thank you for contacting us. For tutorial reasons, your shipment will be {DAYS_DELAYED} days late. We expect this to be resolved by the end of the week.\", \"ifTruckingNoDelayTitle\": \"\", \"ifTruckingNoDelayBody\": \"\", \"ifTruckingButDelayedTitle\": \"\", \"ifTruckingButDelayedBody\": \"\", \"ifSynchroNoDelayTitle\": \"\", \"ifSynchroNoDelayBody\": \"\", \"ifSynchroButDelayedTitle\": \"\", \"ifSynchroButDelayedBody\": \"\", \"incidentResolvedTitle\": \"Incident resolved\", \"incidentResolvedBody\": \"The tutorial incident has been resolved and traffic between North and Desti is no longer delayed.\" }, { \"incidentID\": \"BRIDGE_INCIDENT\", \"providerIDs\": [ \"DIR\" ], \"ifNoDelayTitle\": \"\", \"ifNoDelayBody\": \"\", \"ifDelayedTitle\": \"Shipment delayed\", \"ifDelayedBody\": \"A bridge on the direct route from Port to Desti is undergoing repairs. Because of this, two lanes are closed. Your shipment will be delayed by {DAYS_DELAYED}.\", \"ifTruckingNoDelayTitle\": \"\", \"ifTruckingNoDelayBody\": \"\", \"ifTruckingButDelayedTitle\": \"\", \"ifTruckingButDelayedBody\": \"\", \"ifSynchroNoDelayTitle\": \"\", \"ifSynchroNoDelayBody\": \"\", \"ifSynchroButDelayedTitle\": \"\", \"ifSynchroButDelayedBody\": \"\", \"incidentResolvedTitle\": \"\", \"incidentResolvedBody\": \"\" }, { \"incidentID\": \"RAIL_INCIDENT\", \"providerIDs\": [ \"STH\" ], \"ifNoDelayTitle\": \"\", \"ifNoDelayBody\": \"\", \"ifDelayedTitle\": \"Shipment delayed\", \"ifDelayedBody\": \"The railway from Port to South is undergoing maintenance. Because of this, all railway traffic is experiencing delay. Your shipment will be delayed by {DAYS_DELAYED}.\", \"ifTruckingNoDelayTitle\": \"\", \"ifTruckingNoDelayBody\": \"\", \"ifTruckingButDelayedTitle\": \"\", \"ifTruckingButDelayedBody\": \"\", \"ifSynchroNoDelayTitle\": \"\", \"ifSynchroNoDelayBody\": \"\", \"ifSynchroButDelayedTitle\": \"\", \"ifSynchroButDelayedBody\": \"\", \"incidentResolvedTitle\": \"\", \"incidentResolvedBody\": \"\" } ], \"ceoMessages\": [] } ] }";
    /// <summary>
    /// Shared across scene loads and filled once: the tutorial's first scenario first, when it
    /// loaded, then the main scenarios in file order.
    /// </summary>
    public static List<Scenario> scenarios = new List<Scenario>();
    /// <summary>
    /// Guards the one-time read, so later scene starts reuse scenarios and versionName without
    /// touching any files.
    /// </summary>
    private static bool collectionFirstTimeLoaded = false;

    protected override void OnDestroying() {
    }

    protected override void OnEnabling() {
    }

	/// <summary>
	/// Providers and incidents are put into lookup dictionaries before the status updates run,
	/// because the status updates resolve both by ID; that order must be kept.
	/// </summary>
	protected override void OnInitialize() {
        simulation = AlvaBex.FindObjectIfNull<GameSimulation>(simulation);
        events = AlvaBex.FindObjectIfNull<GameEvents>(events);
        loggedEvents = AlvaBex.FindObjectIfNull<LoggedEvents>(loggedEvents);

        // Setup the round
        if (!collectionFirstTimeLoaded)
        {
            // Builds always use the live paths; the editor uses the test paths unless
            // editorUseLiveScenario is on.
            string scenarioPathToUse = Application.isEditor && !editorUseLiveScenario ? scenarioPathEditor : scenarioPathLive;
            string scenarioValidationPathToUse = Application.isEditor && !editorUseLiveScenario ? scenarioValidationPathEditor : scenarioValidationPathLive;
            // Tutorial IDs start at 0 and main IDs at 1, so with one tutorial scenario loaded,
            // each scenario's ID matches its position in scenarios.
            ScenarioCollection tutorialScenarioCollection = ReadCollectionFromString("Baked tutorial", tutorialJson, tutorialValidationPath, 0);
            // A missing file throws here, before collectionFirstTimeLoaded is set, so the next
            // initialization tries the whole read again.
            ScenarioCollection mainScenarioCollection = ReadCollectionFromFile(scenarioPathToUse, scenarioValidationPathToUse, 1);
            collectionFirstTimeLoaded = true;

            // A null result means validation failed; of the tutorial collection, only its first
            // scenario is taken.
            IsTutorialLoaded = tutorialScenarioCollection != null && tutorialScenarioCollection.scenarios.Count > 0;
            if (IsTutorialLoaded)
            {
                scenarios.Add(tutorialScenarioCollection.scenarios[0]);
            }

            AreScenariosLoaded = mainScenarioCollection != null && mainScenarioCollection.scenarios.Count > 0;
            if (AreScenariosLoaded)
            {
                scenarios.AddRange(mainScenarioCollection.scenarios);
                // versionName comes only from the main collection and is later passed to
                // loggedEvents together with every built scenario.
                versionName = mainScenarioCollection.versionName;
            }

            if (Application.isEditor)
            {
                // Outside the editor, scenarioID keeps its default of 0, which is the tutorial
                // when it loaded.
                scenarioID = editorInitialScenarioIndex;
            }
        }

        // Building needs more than one entry; with only the tutorial, or nothing at all, the
        // method returns before any state is created.
        if (scenarios.Count <= 1)
        {
            return;
        }

        if (simulation == null || events == null || loggedEvents == null)
        {
            Debug.Log("Scenario initialization aborted because simulation, game events or logged events were not set up");
            return;
        }

        // Throws when scenarioID is past the end of the list, for example
        // editorInitialScenarioIndex 5 with three scenarios.
        Scenario scenario = scenarios[scenarioID];

        // First create the providers
        Dictionary<string, ProviderState> providerLookup = new Dictionary<string, ProviderState>();

        // Each provider gets a fresh ProviderState, kept in providerLookup for the status updates;
        // a provider ID repeated in scenario.providers makes Add throw.
        foreach (Provider provider in scenario.providers) {
            ProviderState providerState = new ProviderState(provider);
            providerLookup.Add(provider.ID, providerState);

            // Providers with weekActivate 0 or less are registered and announced at once; a
            // provider with week 2 is added by a task on week 2 Monday instead.
            if (provider.weekActivate <= 0) {
                simulation.State.RegisterProvider(providerState);

                if (simulation.Events.onProviderAdded != null) {
                    simulation.Events.onProviderAdded.Invoke(providerState);
                }
            } else {
                simulation.AddDateTask(new AddProviderTask(new Date(provider.weekActivate, Weekday.Monday), providerState));
            }

            // Subscribed for every provider here, including those that only join later through
            // AddProviderTask.
            providerState.onPricingLearned += events.onProviderPricingLearned;
        }

        // Then create the orders
        foreach (Order order in scenario.orders) {
            // Every order is registered now, whatever its weeks are; its later phases come from
            // date tasks on the Mondays of weekAnnounce and weekActivate.
            OrderState orderState = new OrderState(order);
            simulation.State.RegisterOrder(orderState);

            simulation.AddDateTask(new OrderAnnounceTask(new Date(order.weekAnnounce, Weekday.Monday), orderState));
            simulation.AddDateTask(new OrderActivateTask(new Date(order.weekActivate, Weekday.Monday), orderState));
            
            // The deactivate task normally runs on Sunday of weekDeactivate. When Sunday is the
            // expected day it moves to the next Monday, so deliveries due that Sunday are still
            // counted; week 3 becomes week 4 Monday. A window that wraps the week end is due in the
            // week after, so it moves to the day after that week's expected day.
            if (order.dayExpectedEnum < order.dayAvailableEnum)
            {
                // The day after is one enum step past dayExpectedEnum, so an order due on Tuesday
                // ends on Wednesday of weekDeactivate + 1.
                simulation.AddDateTask(new OrderDeactivateTask(new Date(order.weekDeactivate + 1, order.dayExpectedEnum + 1), orderState));
            }
            else if (order.dayExpectedEnum != Weekday.Sunday)
            {
                simulation.AddDateTask(new OrderDeactivateTask(new Date(order.weekDeactivate, Weekday.Sunday), orderState));
            }
            else
            {
                simulation.AddDateTask(new OrderDeactivateTask(new Date(order.weekDeactivate + 1, Weekday.Monday), orderState));
            }

            // Forwards this order's arrived TEU, expected TEU and reliability changes to the
            // shared GameEvents.
            orderState.onArrivedTEUChanged += events.onOrderArrivedTEUChanged;
            orderState.onExpectedTEUChanged += events.onOrderExpectedTEUChanged;
            orderState.onReliabilityChanged += events.onOrderReliabilityChanged;
        }

        // Then create the incidents
        Dictionary<string, IncidentState> incidentLookup = new Dictionary<string, IncidentState>();
        // An incident starts on Monday of weekActivate and ends on Sunday of weekDeactivate, so
        // weeks 2-3 cover 14 days.
        foreach (Incident incident in scenario.incidents) {
            IncidentState incidentState = new IncidentState(incident);
            simulation.AddDateTask(new IncidentStartTask(new Date(incident.weekActivate, Weekday.Monday), incidentState));
            simulation.AddDateTask(new IncidentEndTask(new Date(incident.weekDeactivate, Weekday.Sunday), incidentState));

            // A repeated incident ID throws here, after that incident's start and end tasks have
            // already been added.
            incidentLookup.Add(incident.ID, incidentState);

            incidentState.onIncidentStarted += events.onIncidentStarted;
            incidentState.onIncidentEnded += events.onIncidentEnded;
        }

        // Then create the items in the newswire
        foreach (NewsItem newsItem in scenario.newsItems) {
            // Each news item is scheduled for Monday of its week; week 0 is the first Monday of
            // the scenario.
            NewsItemTask newsItemTask = new NewsItemTask(new Date(newsItem.week, Weekday.Monday), newsItem);
            simulation.AddDateTask(newsItemTask);
        }

        // Then create the status updates
        int nextUpdateInstanceID = 0;
        // Each template becomes one StatusUpdate per listed provider. Unknown incident or provider
        // IDs are logged and skipped. The IDs count up across all templates, so templates with 2
        // and 1 providers give IDs 0, 1 and 2.
        foreach (StatusUpdateTemplate update in scenario.updates)
        {
            string incidentID = update.incidentID;
            IncidentState incidentState = incidentLookup.ContainsKey(incidentID) ? incidentLookup[incidentID] : null;
            if (incidentState == null)
            {
                Debug.LogWarningFormat("Could not find incident with ID {0} for status update", incidentID);
                continue;
            }

            // The start and end dates of the update match the incident's own start and end tasks.
            Date dateStart = new Date(incidentState.Incident.weekActivate, Weekday.Monday);
            Date dateEnd = new Date(incidentState.Incident.weekDeactivate, Weekday.Sunday);

            foreach (string providerID in update.providerIDs)
            {
                ProviderState providerState = providerLookup.ContainsKey(providerID) ? providerLookup[providerID] : null;
                if (providerState == null)
                {
                    Debug.LogWarningFormat("Could not find provider with ID {0} for status update", providerID);
                    continue;
                }

                StatusUpdate statusUpdate = new StatusUpdate(update, providerState.Provider, incidentState.Incident);
                statusUpdate.generatedID = nextUpdateInstanceID++;

                StatusUpdateStartTask updateStartTask = new StatusUpdateStartTask(dateStart, statusUpdate);
                simulation.AddDateTask(updateStartTask);

                StatusUpdateEndTask updateEndTask = new StatusUpdateEndTask(dateEnd, statusUpdate);
                simulation.AddDateTask(updateEndTask);
            }
        }

        // Then create the CEO messages
        foreach (CEOMessage ceoMessage in scenario.ceoMessages) {
            // CEO messages get no date task; they are only registered with the state.
            CEOMessageState ceoMessageState = new CEOMessageState(ceoMessage);
            simulation.State.RegisterCEOMessage(ceoMessageState);
        }

        // These static counters restart at 0 on every build, so their IDs begin afresh for each
        // scenario.
        StatusUpdateState.nextGeneratedInstanceID = 0;
        ContractState.nextGeneratedID = 0;
        Shipment.nextGeneratedID = 0;

        // Lastly, end the round
        Date dateRoundEnd = new Date(scenario.general.roundEndWeek, scenario.general.roundEndDayEnum);
        simulation.AddDateTask(new RoundEndTask(dateRoundEnd));

        // firstWeek was set during import, so this scenario's week numbers continue after the
        // earlier rounds of the same collection.
        simulation.Clock.SetBaseWeek(scenario.firstWeek);

        // A zero or negative duration leaves the clock's day length untouched.
        if (scenario.general.dayDurationSeconds > 0.0f)
        {
            simulation.Clock.SetDayDuration(scenario.general.dayDurationSeconds);
        }

        // The simulation and the event log both receive the scenario; the log also gets the
        // collection's versionName.
        simulation.SetScenario(scenario);
        loggedEvents.SetScenario(versionName, scenario);

        loadedScenario = scenario;

        // Fired last, once all state and every task for the round exist.
        if (simulation.Events.onRoundStarted != null)
        {
            simulation.Events.onRoundStarted.Invoke();
        }
    }

    /// <summary>
    /// A missing file throws here. The reader is closed before the text is parsed.
    /// </summary>
    private ScenarioCollection ReadCollectionFromFile(string scenarioPath, string validationPath, int nextScenarioID)
    {
        StreamReader reader = new StreamReader(scenarioPath);
        string json = reader.ReadToEnd();
        reader.Close();
        // The file path serves as the name in error logs.
        return ReadCollectionFromString(scenarioPath, json, validationPath, nextScenarioID);
    }

    /// <summary>
    /// Returns null when validation fails; otherwise it links each scenario to its providers, gives
    /// it an ID and a first week, and numbers its orders, news items and CEO messages.
    /// </summary>
    private ScenarioCollection ReadCollectionFromString(string loggingName, string json, string validationPath, int nextScenarioID)
    {
        // Malformed JSON throws here rather than returning null.
        ScenarioCollection collection = JsonUtility.FromJson<ScenarioCollection>(json);
        // Preprocess fills the enum fields before validation runs and before any of those fields
        // is read.
        collection.Preprocess();

        // The validator writes into this file, which is created or overwritten on each import.
        StreamWriter validationWriter = new StreamWriter(validationPath);
        if (!ValidationUtils.ValidateScenarioCollection(collection, validationWriter))
        {
            Debug.LogError("Scenario import of " + loggingName + " aborted because imported data was invalid");
            validationWriter.Close();
            return null;
        }

        validationWriter.Close();
        Debug.Log("Scenario collection imported successfully");

        Dictionary<string, Provider> providerLookup = new Dictionary<string, Provider>();
        // When two providers share an ID, the first one wins and the later ones are ignored.
        foreach (Provider provider in collection.providers)
        {
			if (!providerLookup.ContainsKey (provider.ID))
				providerLookup.Add(provider.ID, provider);
        }

        int firstWeek = 0;

        foreach (Scenario scenario in collection.scenarios)
        {
            // IDs continue from nextScenarioID, so three main scenarios get IDs 1, 2 and 3.
            scenario.scenarioID = nextScenarioID++;
            scenario.firstWeek = firstWeek;
            // Each scenario starts one week after the previous round's end week: end weeks 4 and 6
            // put the next two scenarios at first weeks 5 and 12.
            firstWeek += scenario.general.roundEndWeek + 1;

            // Provider IDs not found in the collection are skipped without a log, and the order of
            // providerIDs sets the order of the providers.
            foreach (string providerID in scenario.providerIDs)
            {
                if (providerLookup.ContainsKey(providerID))
                {
                    scenario.providers.Add(providerLookup[providerID]);
                }
            }

            // Order, news item and CEO message IDs restart at 0 in every scenario, so they are
            // unique only within one scenario.
            int nextOrderID = 0;
            foreach (Order order in scenario.orders) {
                order.generatedID = nextOrderID++;
            }

            int nextNewsItemID = 0;
            foreach (NewsItem newsItem in scenario.newsItems) {
                newsItem.generatedID = nextNewsItemID++;
            }

            int nextCEOMessageID = 0;
            foreach (CEOMessage ceoMessage in scenario.ceoMessages) {
                ceoMessage.generatedID = nextCEOMessageID++;
            }
        }

        return collection;
    }

    /// <summary>
    /// Loads the scenario with the specified index (based on the scenarios that were parsed from the json files).
    /// </summary>
    /// <returns><c>true</c>, if scenario was loaded, <c>false</c> otherwise.</returns>
    /// <param name="newScenarioID">Index of the scenario to load.</param>
    public static bool LoadScenario(int newScenarioID) {
        // The licence is checked first, so a denied licence blocks the scene load even for a valid
        // index.
        if (!LicenceManager.IsAccessGranted())
        {
            Debug.Log("Tried loading new scenario with ID " + newScenarioID + ", but failed because licence was invalid.");
            LicenceManager.ShowAccessDeniedMessage();

            return false;
        }

        // Only indexes inside scenarios are accepted; scenarioID changes just before scene build
        // index 1 loads.
        if (newScenarioID >= 0 && newScenarioID < scenarios.Count) {
            scenarioID = newScenarioID;
            SceneManager.LoadScene(1);
            return true;
        } else {
            Debug.LogError("Scenario index " + newScenarioID + " is invalid.");
            return false;
        }
    }

    public static bool LoadNextScenario() {
        // At the last scenario this fails and logs an error, leaving scenarioID unchanged.
        return LoadScenario(scenarioID + 1);
    }

    public static bool LoadPreviousScenario() {
        // From index 0 this asks for -1, which is rejected.
        return LoadScenario(scenarioID - 1);
    }
}
