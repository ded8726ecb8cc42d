using UnityEngine;

public class IncidentState
{
    public GameEvents.IncidentStarted onIncidentStarted;
    public GameEvents.IncidentEnded onIncidentEnded;

    public FastHashSet<ContractState> AffectedContracts = new FastHashSet<ContractState>();

    public IncidentState( Incident incident )
    {
        Incident = incident;
        Status = IncidentStatus.Pending;
    }

    public Incident Incident { get; private set; }

    public IncidentStatus Status { get; private set; }

    // STATUS METHODS

    /// <summary>
    /// We change the incident state to active and notify all event handlers
    /// </summary>
    public void MarkIncidentActive()
    {
        // Status only moves forward, Pending to Active to Ended. A repeated or out-of-order call
        // is ignored and raises no event.
        if ( Status != IncidentStatus.Pending )
            return;

        Status = IncidentStatus.Active;

        if ( onIncidentStarted != null )
            onIncidentStarted( this );
    }

    /// <summary>
    /// We change the incident state to ended and notify all event handlers
    /// </summary>
    public void MarkIncidentEnded()
    {
        if ( Status != IncidentStatus.Active )
            return;

        Status = IncidentStatus.Ended;

        if ( onIncidentEnded != null )
            onIncidentEnded( this );
    }
}
