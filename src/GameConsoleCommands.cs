/*
 * Exposes debugging commands on the in-game console. Awake resolves the simulation, clock, state
 * and scoring references and registers each handler with SmartConsole under a command word and
 * help text. Handlers that take arguments split the raw command text on whitespace, so argv[0] is
 * the command word and the arguments start at argv[1]. Each handler then calls into one of those
 * components, or into static ScenarioImporter members for scenarios, and reports through the Unity
 * log. Most handlers check their component for null and do nothing when it is missing.
 */
using UnityEngine;

public class GameConsoleCommands : MonoBehaviour
{
    #region references
    /// <summary>
    /// These four references can be set in the Inspector; Awake passes each through
    /// AlvaBex.FindObjectIfNull and stores the result back.
    /// </summary>
    [SerializeField]
    private GameSimulation simulation;
    [SerializeField]
    private GameClock clock;
    [SerializeField]
    private GameState state;
    [SerializeField]
    private GameScoring scoring;
    #endregion

    void Awake()
    {
        // References are resolved before any command is registered, so a handler invoked from the
        // console sees the values stored here.
        simulation = AlvaBex.FindObjectIfNull(simulation);
        clock = AlvaBex.FindObjectIfNull(clock);
        state = AlvaBex.FindObjectIfNull(state);
        scoring = AlvaBex.FindObjectIfNull(scoring);

        // RegisterCommand that this game object carries
        SmartConsole.RegisterCommand("pause", "pauses the simulation clock", PauseSimulation);
        SmartConsole.RegisterCommand("unpause", "unpauses the simulation clock", UnPauseSimulation);
        SmartConsole.RegisterCommand("startw", "unpauses the workload clock", StartWorkload);
        SmartConsole.RegisterCommand("stopw", "pauses the workload clock", StopWorkload);
        SmartConsole.RegisterCommand("time", "print the current day", PrintTime);
        SmartConsole.RegisterCommand("day", "trigger the next day", StartNextDay);
        SmartConsole.RegisterCommand("providers", "lists all providers", ListProviders);
        SmartConsole.RegisterCommand("orders", "lists all orders", ListOrders);
        SmartConsole.RegisterCommand("contracts", "lists all contracts", ListContracts);
        SmartConsole.RegisterCommand("incidents", "lists all incidents", ListIncidents);
        SmartConsole.RegisterCommand("score", "show current score", ShowScore);
        SmartConsole.RegisterCommand("scenario", "[index/'next'/'previous']: launch scenario with given index, which is a number that starts with 0", StartScenario);
        SmartConsole.RegisterCommand("contract", "[contractID] [providerID]: adds a contract", AddContract);

        // The last three commands are diagnostics: test writes one error and one warning to the
        // log, and the time scale pair reads or writes clock.TimeScale.
        SmartConsole.RegisterCommand("test", "generic test function", Test);
        SmartConsole.RegisterCommand("gettimescale", "shows the current Clock time scale", GetTimeScale);
        SmartConsole.RegisterCommand("settimescale", "sets the Clock time scale", SetTimeScale);
    }

    void GetTimeScale(string args)
    {
        // Reads clock.TimeScale directly, unlike most handlers, which check clock for null first.
        Debug.Log("Time scale is " + clock.TimeScale);
    }

    /// <summary>
    /// Input that does not parse as a float leaves the time scale unchanged and logs nothing.
    /// </summary>
    void SetTimeScale(string args)
    {
        // Split() with no separator breaks on whitespace, so "settimescale 2.5" gives argv[1] =
        // "2.5". float.TryParse uses the current culture, so the decimal separator follows that
        // culture.
        var argv = args.Split();
        float scale;
        if (argv.Length > 1 && float.TryParse(argv[1], out scale))
        {
            clock.TimeScale = scale;
            // The message reads TimeScale back after the assignment, so it shows the value the
            // clock holds rather than the raw input.
            Debug.Log("Setting time scale to " + clock.TimeScale);
        }
    }

    void Test(string args)
    {
        Debug.LogError("error test");
        Debug.LogWarning("warning test");
    }

    void PauseSimulation(string args)
    {
        if (clock != null)
        {
            clock.PauseClock();
        }
    }

    void UnPauseSimulation(string args)
    {
        if (clock != null)
        {
            clock.UnPauseClock();
        }
    }

    void StartWorkload(string args)
    {
        if (simulation != null)
        {
            // No argument is read; the workload always starts for ProductType.HighPriority.
            simulation.StartWorkload(ProductType.HighPriority);
        }
    }

    void StopWorkload(string args)
    {
        if (simulation != null)
        {
            simulation.StopWorkload();
        }
    }

    void PrintTime(string args)
    {
        if (clock != null)
        {
            // Prints the week and day fields of clock.Date.
            Debug.LogFormat("Week: {0}, Day: {1}", clock.Date.week, clock.Date.day);
        }
    }

    void StartNextDay(string args)
    {
        if (clock != null)
        {
            clock.StartNextDay();
        }
    }

    void ListProviders(string args)
    {
        if (state != null)
        {
            var providers = state.GetProviderStates();
            foreach (var p in providers)
            {
                Debug.Log(p);
            }
        }
    }

    void ListOrders(string args)
    {
        if (state != null)
        {
            var orders = state.GetOrderStates();
            // The index counts from 0 in the order GetOrderStates enumerates. D2 pads it to at
            // least two digits: 0 prints "00", 7 prints "07" and 123 prints "123".
            int index = 0;
            foreach (var o in orders)
            {
                Debug.LogFormat("{0} | {1}", (index++).ToString("D2"), o.ToString());
            }
        }
    }

    void ListContracts(string args)
    {
        if (state != null)
        {
            var orders = state.GetOrderStates();
            // Walks each order and then each of its contracts, so the output is grouped by order.
            // An order with no contracts prints nothing.
            foreach (var o in orders)
            {
                foreach (var c in o.GetContracts())
                {
                    Debug.Log(c);
                }
            }
        }
    }

    void ListIncidents(string args)
    {
        if (state != null)
        {
            var incidents = state.GetIncidentStates();
            foreach (var i in incidents)
            {
                // Logs the Incident held by each state rather than the state object itself.
                Debug.Log(i.Incident);
            }
        }
    }

    void ShowScore(string args)
    {
        if (scoring != null)
        {
            Debug.LogFormat("Cost: {0}, CO2: {1}, Reliability: {2}, Workload: {3}", scoring.Cost, scoring.CO2, 1337, scoring.Workload);
            // The second line reports reliability separately for the low, medium and high priority
            // product types.
            Debug.LogFormat("Reliability-Low: {0}, Reliability-Med: {1}, Reliability-Hi: {2}", scoring.GetProductTypeReliability(ProductType.LowPriority),
                                                                            scoring.GetProductTypeReliability(ProductType.MediumPriority),
                                                                            scoring.GetProductTypeReliability(ProductType.HighPriority));
        }
    }

    /// <summary>
    /// Expects "contract &lt;orderIndex&gt; &lt;providerSubstring&gt; [trucking] [insurance]
    /// [lastmile]". State is used without the null check the other handlers have.
    /// </summary>
    void AddContract(string args)
    {
        var argv = args.Split();
        // The command word, order index and provider substring are required. Any further words are
        // treated as options.
        if(argv.Length < 3)
        {
            Debug.Log("Not enough arguments");
            return;
        }

        int orderIndex;
        if (!int.TryParse(argv[1], out orderIndex))
        {
            Debug.LogFormat("Order index {0} is not a number", argv[1]);
            return;
        }
        // Checks run in a fixed order: argument count, numeric index, order lookup, provider
        // lookup, transport schedule. The first failure logs a message and returns before a
        // contract exists.
        OrderState order = state.GetOrderByIndex(orderIndex);
        if(order == null)
        {
            Debug.LogFormat("Order index {0} not found", orderIndex);
            return;
        }

        string providerSubstring = argv[2];
        ProviderState provider = state.GetProviderBySubstring(providerSubstring);
        if(provider == null)
        {
            Debug.LogFormat("Provider with substring {0} not found", providerSubstring);
            return;
        }
        // A provider whose GetArrivalDays() is empty is rejected here, before a ContractState is
        // constructed.
        if (provider.Provider.GetArrivalDays().Count == 0)
        {
            Debug.LogFormat("Provider ID {0} has no transport schedule", provider.Provider.name);
            return;
        }

        Debug.LogFormat("Adding a new contract. Order: {0}. Provider: {1}.", orderIndex, provider.Provider.name);
        var contract = new ContractState(order, provider);
        // The first entry of arrivalSchedule becomes the schedule; no argument selects another.
        contract.SetSchedule(provider.Provider.arrivalSchedule[0]);
        // Options match by substring in the lowercased words after the provider substring.
        string options = string.Join(" ", argv, 3, argv.Length - 3).ToLower();
        contract.SetOptionChecked(ContractOption.TruckingInCaseOfHindrance, options.Contains("trucking"));
        contract.SetOptionChecked(ContractOption.InsuranceAgainstLateArrival, options.Contains("insurance"));
        contract.SetOptionChecked(ContractOption.IncludingLastMile, options.Contains("lastmile"));
        // Confirmation runs last, after the schedule and all three options have been set.
        contract.ConfirmContract();
    }

    void StartScenario(string args)
    {
        var argv = args.Split();

        // Echoes the raw command text before any parsing.
        Debug.Log(args);

        // With no argument, only the current ScenarioImporter.scenarioID is reported; nothing is
        // loaded.
        if(argv.Length < 2)
        {
            Debug.Log("Current scenario index is " + ScenarioImporter.scenarioID);
            return;
        }

        // Keywords are compared with ==, so the match is case-sensitive. "Next" falls through to
        // the number parse and ends with "Argument not a number or a valid command".
        if(argv[1] == "next")
        {
            if(ScenarioImporter.LoadNextScenario())
            {
                // The message reads scenarioID after the load call, so it shows what
                // ScenarioImporter now holds rather than echoing the keyword.
                Debug.Log("Loading scenario with INDEX " + ScenarioImporter.scenarioID);
            }
            else
            {
                Debug.Log("Could not load next scenario. The current scenario is the last?");
            }
        }
        else if(argv[1] == "previous")
        {
            if (ScenarioImporter.LoadPreviousScenario())
            {
                Debug.Log("Loading scenario with INDEX " + ScenarioImporter.scenarioID);
            }
            else
            {
                Debug.Log("Could not load previous scenario.");
            }
        }
        else
        {
            int scenarioIndex = 0;
            // int.TryParse accepts a leading sign, so "scenario -1" reaches LoadScenario(-1).
            // "scenario 2" calls LoadScenario(2), and its bool return picks the success or failure
            // message.
            if(int.TryParse(argv[1], out scenarioIndex))
            {
                if (ScenarioImporter.LoadScenario(scenarioIndex))
                {
                    Debug.Log("Loading scenario with INDEX " + ScenarioImporter.scenarioID);
                }
                else
                {
                    Debug.Log("Could not load scenario " + scenarioIndex);
                }
            }
            else
            {
                Debug.Log("Argument not a number or a valid command");
            }
        }
    }
}
