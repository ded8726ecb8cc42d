/*
 * Holds seven serializable weekday flags, one per day, as read from scenario data.
 */
using System;

using UnityEngine;

[System.Serializable]
public class ProviderDepartureDays
{
    public bool monday;
    public bool tuesday;
    public bool wednesday;
    public bool thursday;
    public bool friday;
    public bool saturday;
    public bool sunday;
}
