using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Records a single round. SetScenario starts the round: it stamps the start time and opens the
/// text log. WriteToFile ends it: it writes the JSON file and stops the text log.
/// </summary>
public class LoggedEvents : SingletonBehaviour<LoggedEvents>
{
    // handle the file system
    private StreamWriter logWriter;
    // the json file data format
    private LoggedTypes loggedData = new LoggedTypes();

    protected override void OnDestroying()
    {
        StopLogging();
    }

    protected override void OnEnabling()
    {
    }

    // default initializer of a Unity3D script
    protected override void OnInitialize()
    {
    }

    // helper functtion to start logging
    private void StartLogging()
    {
        // create folder
        if (!Directory.Exists("Output"))
        {
            Directory.CreateDirectory("Output");
        }
        string folderName = "Output/" + ConstructOutputFolderName();
        if (!Directory.Exists(folderName))
        {
            Directory.CreateDirectory(folderName);
        }

        // create txt file
        string fileName = folderName + "/" + ConstructOutputFileName("log");
        try
        {
            // The second argument, false, overwrites any existing file. Two rounds in the same
            // minute with the same version and scenario therefore produce the same name and
            // replace the earlier file.
            logWriter = new StreamWriter(fileName, false);

            // Set the autoflush to true - https://docs.microsoft.com/en-us/dotnet/csharp/programming-guide/file-system/how-to-write-to-a-text-file#MyCode
            logWriter.AutoFlush = true;
        }
        catch (Exception)
        {
        }

        // also catching Unity debug logs
        Application.logMessageReceived += HandleLog;
    }

    // stop logging
    private void StopLogging()
    {
        // The handler is unsubscribed before the writer is closed. If it ran the other way, Unity
        // log messages could arrive at a closed writer.
        Application.logMessageReceived -= HandleLog;

        if (logWriter != null)
        {
            // Flush to log any left over lines - https://docs.microsoft.com/en-us/dotnet/csharp/programming-guide/file-system/how-to-write-to-a-text-file#MyCode
            logWriter.Flush();
            logWriter.Close();
            logWriter = null;
        }
    }

    // log the log
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (logWriter != null)
        {
            logWriter.WriteLine(string.Format("{0} | {1} | {2}", type, logString, stackTrace));
        }
    }

    // the output file name handler - it use the starttime and scenario id to construct the full name (.log and .json)
    private string ConstructOutputFolderName()
    {
        // Builds names like 2024-03-07 from the round's start time. The date used is when the
        // round started, not when the file is written.
        return string.Format("{0}-{1:00}-{2:00}",
            loggedData.startSystemTime.Year, loggedData.startSystemTime.Month, loggedData.startSystemTime.Day);
    }
    /// <summary>
    /// Builds names like 2024-03-07_09-05_myVersion_scenario3.log. The version name is read from
    /// ScenarioImporter, not from loggedData.versionName, and falls back to "unnamed" when it is
    /// null or empty.
    /// </summary>
    private string ConstructOutputFileName(string extension)
    {
        int year = loggedData.startSystemTime.Year;
        int month = loggedData.startSystemTime.Month;
        int dayOfMonth = loggedData.startSystemTime.Day;
        int hour = loggedData.startSystemTime.Hour;
        int min = loggedData.startSystemTime.Minute;
        // When editing in Unity, there's no scenario importer
        string versionName = ScenarioImporter.versionName != null
                             && ScenarioImporter.versionName != string.Empty
                                 ? ScenarioImporter.versionName
                                 : "unnamed";
        int scenarioId = loggedData.scenario.scenarioID;

        return string.Format("{0}-{1:00}-{2:00}_{3:00}-{4:00}_{5}_scenario{6}.{7}"
            , year, month, dayOfMonth, hour, min, versionName, scenarioId, extension);
    }

    // write the loggedData into json
    public void WriteToFile()
    {
        // create folder
        if (!Directory.Exists("Output"))
        {
            Directory.CreateDirectory("Output");
        }
        string folderName = "Output/" + ConstructOutputFolderName();
        if (!Directory.Exists(folderName))
        {
            Directory.CreateDirectory(folderName);
        }

        // convert structure to json
        JsonSerializerSettings settings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.None,
            Formatting = Formatting.Indented,
        };
        string json = JsonConvert.SerializeObject(this.loggedData, settings);

        // write to file
        string fileName = folderName + "/" + ConstructOutputFileName("json");
        StreamWriter writer = new StreamWriter(fileName, false);
        writer.WriteLine(json);
        writer.Close();

        // Writing the JSON also ends the text log and empties the event lists for the next round.
        // Calling SetScenario again is what starts a new one.
        StopLogging();
        loggedData.playerActions.Clear();
        loggedData.simulationEvents.Clear();
        loggedData.scoreMutations.Clear();
    }

    public void SetScenario(string versionName, Scenario scenario)
    {
        loggedData.versionName = versionName;
        loggedData.scenario = scenario;
        // This time feeds both the folder name and the file names. It has to be set before
        // StartLogging builds the paths.
        loggedData.startSystemTime = System.DateTime.Now;

        StartLogging();
    }

    public void SetRoundStats(RoundStats roundStats)
    {
        // The None entry is removed before storing, so it never shows up in the output. Note that
        // this changes the caller's roundStats object, not a copy.
        if (roundStats.productStats.ContainsKey(ProductType.None))
        {
            roundStats.productStats.Remove(ProductType.None);
        }

        loggedData.roundStats = roundStats;
    }

    // log an event
    public void AddEvent(BaseLoggedEvent loggedEvent)
    {
        if (loggedEvent == null)
        {
            return;
        }

        // Stamps real time and simulation date at the moment the event is logged, not when it was
        // constructed.
        GameClock gameClock = SingletonBehaviour<GameClock>.Get();
        loggedEvent.realTime = gameClock.GetRealTime();
        loggedEvent.simulationWeek = gameClock.Date.week;
        loggedEvent.simulationWeekday = gameClock.Date.day;
        loggedEvent.simulationWeekdayName = gameClock.Date.day.ToString();
        // IsSubclassOf is strict, so an instance of exactly a base class such as
        // BasePlayerActionEvent is not stored anywhere. The three base classes do not overlap, so
        // each event lands in at most one list.
        if (loggedEvent.GetType().IsSubclassOf(typeof(BasePlayerActionEvent)))
        {
            loggedData.playerActions.Add(loggedEvent);
        }
        if (loggedEvent.GetType().IsSubclassOf(typeof(BaseScoreChangeEvent)))
        {
            loggedData.scoreMutations.Add(loggedEvent);
        }
        if (loggedEvent.GetType().IsSubclassOf(typeof(BaseSimulationEvent)))
        {
            loggedData.simulationEvents.Add(loggedEvent);
        }
    }
}
