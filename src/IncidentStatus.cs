using UnityEngine;

/// <summary>
/// The status of an Incident.
/// </summary>
public enum IncidentStatus {
    /// <summary>
    /// Status indicating that an Incident has been added to the
    /// GameSimulation's Spawner, but has not been spawned yet.
    /// </summary>
    Pending,
    
    /// <summary>
    /// Status indicating that an incident is currently active in the
    /// simulation.
    /// </summary>
    Active,
    
    /// <summary>
    /// Status indicating that an incident has ended.
    /// </summary>
    Ended
}
