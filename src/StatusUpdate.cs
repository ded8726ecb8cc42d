/*
 * Builds the title and body of a message about an incident from a template, a provider and a
 * context that describes what happened. GetTitle and GetBody pick a template field by message
 * type. For opening messages they also check whether trucking or a modality switch was triggered
 * and whether delay remains. ReplaceVariables then fills the placeholders from the same context.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


/// <summary>
/// A StatusUpdate can display an update based on the StatusUpdate's
/// Provider, Incident, and Context.
/// </summary>
public class StatusUpdate
{
    public StatusUpdate(StatusUpdateTemplate template, Provider provider, Incident incident)
    {
        Template = template;
        Provider = provider;
        Incident = incident;
    }

    public StatusUpdateTemplate Template { get; private set; }
    public Provider Provider { get; private set; }
    public Incident Incident { get; private set; }

    public int generatedID = 0;
    public List<StatusUpdateState> updateStates = new List<StatusUpdateState>();

    /// <summary>
    /// Blocked traffic counts as delayed even when daysDelay is 0.
    /// </summary>
    private bool IsDelayed(StatusUpdateContext context)
    {
        return context.daysDelay > 0 || context.trafficBlocked;
    }

    private bool TriggeredTrucking(StatusUpdateContext context)
    {
        return context.triggeredTrucking;
    }

    /// <summary>
    /// A non-empty avoidedModalities list is what marks the synchro case.
    /// </summary>
    private bool TriggeredSynchro(StatusUpdateContext context)
    {
        return context.avoidedModalities.Count > 0;
    }

    /// <summary>
    /// Placeholders are replaced wherever they occur. Only the first avoided modality is used, and
    /// {AVOIDED_MODALITY} stays in the text when the list is empty. Days take the singular unit at
    /// 1 or less: 1 gives "1 day", 0 gives "0 day", 3 gives "3 days". {CR} becomes a newline.
    /// </summary>
    private string ReplaceVariables(string inputString, StatusUpdateContext context)
    {
        string returnVal = inputString;

        // Replace the avoided and chosen modality
        if (context.avoidedModalities.Count > 0)
            returnVal = returnVal.Replace("{AVOIDED_MODALITY}", context.avoidedModalities[0].ToString());
        returnVal = returnVal.Replace("{CHOSEN_MODALITY}", context.chosenModality.ToString());

        // Replace the days delayed
        returnVal = returnVal.Replace("{DAYS_DELAYED}", context.daysDelay.ToString() + (context.daysDelay <= 1 ? " day" : " days"));

        // Replace the amount of TEU compensated
        returnVal = returnVal.Replace("{COST}", context.insuredAmount.ToString());

        // Add enters
        returnVal = returnVal.Replace("{CR}", "\n");
        return returnVal;
    }

    public string GetTitle(StatusUpdateContext context, StatusUpdateType updateType)
    {
        switch (updateType)
        {
            case StatusUpdateType.OpeningMessage:
                // Trucking is checked before synchro. So a context with triggeredTrucking true,
                // one avoided modality and daysDelay 2 yields ifTruckingButDelayedTitle.
                if( TriggeredTrucking( context ) )
                {
                    if( IsDelayed( context ) )
                        return ReplaceVariables(Template.ifTruckingButDelayedTitle, context);
                    return ReplaceVariables(Template.ifTruckingNoDelayTitle, context);
                }
                else if (TriggeredSynchro( context ) )
                {
                    if (IsDelayed(context))
                        return ReplaceVariables(Template.ifSynchroButDelayedTitle, context);
                    return ReplaceVariables(Template.ifSynchroNoDelayTitle, context);
                }

                if (IsDelayed(context))
                    return ReplaceVariables(Template.ifDelayedTitle, context);
                return ReplaceVariables(Template.ifNoDelayTitle, context);
            case StatusUpdateType.InsuranceTriggered:
                // Insurance text comes from the provider rather than the template, so one
                // insurance message serves every incident for that provider.
                return ReplaceVariables( Provider.insuranceMessageTitle, context );
            case StatusUpdateType.ClosingMessage:
                return ReplaceVariables(Template.incidentResolvedTitle, context);
        }
        // Any other update type falls through to this marker string.
        return "ERROR";
    }

    /// <summary>
    /// Mirrors GetTitle case for case using the Body fields, so a change to the selection rules
    /// belongs in both.
    /// </summary>
    public string GetBody(StatusUpdateContext context, StatusUpdateType updateType)
    {
        switch (updateType)
        {
            case StatusUpdateType.OpeningMessage:
                if (TriggeredTrucking(context))
                {
                    if (IsDelayed(context))
                        return ReplaceVariables(Template.ifTruckingButDelayedBody, context);
                    return ReplaceVariables(Template.ifTruckingNoDelayBody, context);
                }
                else if (TriggeredSynchro(context))
                {
                    if (IsDelayed(context))
                        return ReplaceVariables(Template.ifSynchroButDelayedBody, context);
                    return ReplaceVariables(Template.ifSynchroNoDelayBody, context);
                }

                if (IsDelayed(context))
                    return ReplaceVariables(Template.ifDelayedBody, context);
                return ReplaceVariables(Template.ifNoDelayBody, context);
            case StatusUpdateType.InsuranceTriggered:
                return ReplaceVariables( Provider.insuranceMessageBody, context );
            case StatusUpdateType.ClosingMessage:
                return ReplaceVariables(Template.incidentResolvedBody, context);
        }
        return "ERROR";
    }

    public override string ToString()
    {
        // Always shows the delayed variant, whatever the context would select.
        return string.Format("StatusUpdateEvent({0}): {1} - {2}", Provider, Template.ifDelayedTitle, Template.ifDelayedBody);
    }
}
