/*
 * Data classes for scenario configuration, with fields derived from the loaded strings. After
 * loading, ScenarioCollection.Preprocess prepares the providers and each scenario's config, CEO
 * messages, interventions, incidents and orders. StatusUpdateContext records how an incident
 * played out, and StatusUpdateTemplate holds the text variants that StatusUpdate picks from.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class ScenarioCollection
{
    public List<Provider> providers;
    public List<Scenario> scenarios;
    public string versionName = string.Empty;

    /// <summary>
    /// Run this once per load, because Provider.Preprocess appends to departureDaysList and a
    /// second call lists each departure day twice. Only the collection's providers are processed
    /// here, not each scenario's providers list, and newsItems and updates are left as loaded.
    /// </summary>
    public void Preprocess()
    {
        // Preprocess all providers
        foreach (Provider provider in providers)
        {
            provider.Preprocess();
        }

        // Preprocess all scenario's stuff
        foreach (Scenario scenario in scenarios)
        {
            scenario.general.Preprocess();
            foreach (var ceoMessage in scenario.ceoMessages)
                ceoMessage.Preprocess();
            foreach (var ceoIntervention in scenario.ceoInterventions)
                ceoIntervention.Preprocess();
            foreach (var incident in scenario.incidents)
                incident.Preprocess();
            foreach (var order in scenario.orders)
                order.Preprocess();
        }
    }
}

[System.Serializable]
public class Scenario
{
    public int scenarioID;

    public int firstWeek;

    public ScenarioConfig general;

    public List<string> providerIDs = new List<string>();

    public List<Provider> providers = new List<Provider>();
    public List<Order> orders = new List<Order>();
    public List<Incident> incidents = new List<Incident>();
    public List<NewsItem> newsItems = new List<NewsItem>();
    public List<StatusUpdateTemplate> updates = new List<StatusUpdateTemplate>();
    public List<CEOMessage> ceoMessages = new List<CEOMessage>();
    public List<CEOIntervention> ceoInterventions = new List<CEOIntervention>();

    /// <summary>
    /// Scenario ID 0 marks the tutorial.
    /// </summary>
    public bool IsTutorial()
    {
        return this.scenarioID == 0;
    }
}

[System.Serializable]
public class ScenarioConfig
{
    public string name;
    public string message;
    public int roundEndWeek;
    public float workloadTimeScale;
    public float dayDurationSeconds;
    
    public string roundEndDay;
    [NonSerialized]
    public Weekday roundEndDayEnum;
    
    /// <summary>
    /// An unknown or missing roundEndDay is ignored, and roundEndDayEnum keeps the enum's default
    /// value. The parse is case-sensitive, and a null string also lands in the catch because
    /// ArgumentNullException is an ArgumentException.
    /// </summary>
    public void Preprocess()
    {
        try
        {
            roundEndDayEnum = (Weekday)System.Enum.Parse(typeof(Weekday), roundEndDay);
        }
        catch (System.ArgumentException)
        {
        }
    }
}

[System.Serializable]
public class StatusUpdateContext
{
    public int daysDelay = 0;
    public bool trafficBlocked = false;
    public bool triggeredTrucking = false;
    public bool triggeredInsurance = false;
    public int insuredAmount = 0;
    public List<Modality> avoidedModalities = new List<Modality>();
    public Modality chosenModality;

    public StatusUpdateContext()
    {

    }

    /// <summary>
    /// Copies field by field into this object. trafficBlocked is not copied, and avoidedModalities
    /// is appended to rather than replaced, so copying into a used context keeps its old entries.
    /// </summary>
    public void CopyFrom(StatusUpdateContext other)
    {
        daysDelay = other.daysDelay;
        triggeredTrucking = other.triggeredTrucking;
        triggeredInsurance = other.triggeredInsurance;
        insuredAmount = other.insuredAmount;

        avoidedModalities.AddRange(other.avoidedModalities);
        chosenModality = other.chosenModality;
    }
}

[System.Serializable]
public class StatusUpdateTemplate
{
    /// <summary>
    /// Empty defaults let StatusUpdate run Replace on any text the configuration leaves out.
    /// </summary>
    public string incidentID = string.Empty;
    public List<string> providerIDs = new List<string>();
    public string ifNoDelayTitle = string.Empty;
    public string ifNoDelayBody = string.Empty;
    public string ifDelayedTitle = string.Empty;
    public string ifDelayedBody = string.Empty;

    // Some options may call for more delays, so that we can say "I know you used trucking, but it didn't help"
    // Or when there is synchro instead
    public string ifTruckingNoDelayTitle = string.Empty;
    public string ifTruckingNoDelayBody = string.Empty;
    public string ifTruckingButDelayedTitle = string.Empty;
    public string ifTruckingButDelayedBody = string.Empty;
    public string ifSynchroNoDelayTitle = string.Empty;
    public string ifSynchroNoDelayBody = string.Empty;
    public string ifSynchroButDelayedTitle = string.Empty;
    public string ifSynchroButDelayedBody = string.Empty;

    public string incidentResolvedTitle = string.Empty;
    public string incidentResolvedBody = string.Empty;

    public StatusUpdateTemplate() { }
}
