using System.Collections.Generic;
using System;
using UnityEngine;

// Note: we have to serialize the enums as string since they might re-appear in a different index in a newer version of the game

[Serializable]
public class EdgeCO2Spec
{
	/// <summary>
	/// Enum values are stored by name. A name that fails to parse is logged, leaving the enum
	/// field at its default.
	/// </summary>
	public string edge;
	[NonSerialized]
	public RouteEdge edgeEnum;
	public string modality;
	[NonSerialized]
	public Modality modalityEnum;

	public int CO2;

	public void Preprocess()
	{
		try
		{
			edgeEnum = (RouteEdge)Enum.Parse(typeof(RouteEdge), edge);
			modalityEnum = (Modality)Enum.Parse(typeof(Modality), modality);
		}
		catch (ArgumentException)
		{
			Debug.LogError("Could not parse " + edge + " and " + modality + " as " + typeof(RouteEdge).Name + " and " + typeof(Modality).Name);
		}
	}
}

[Serializable]
public class LocationWrapper
{
	public string stringVal;
	[NonSerialized]
	public Location enumVal;

	public void Preprocess()
	{
		try
		{
			enumVal = (Location)Enum.Parse(typeof(Location), stringVal);
		}
		catch (ArgumentException)
		{
			Debug.LogError("Could not parse " + stringVal + " as " + typeof(Location).Name);
		}
	}
}

[Serializable]
public class ModalityWrapper
{
	public string modality;
	[NonSerialized]
	public Modality modalityEnum;

	public void Preprocess()
	{
		try
		{
			modalityEnum = (Modality)Enum.Parse(typeof(Modality), modality);
		}
		catch (ArgumentException)
		{
			Debug.LogError("Could not parse " + modality + " as " + typeof(Modality).Name);
		}
	}
}

[Serializable]
public class RouteEdgeWrapper
{
	public string routeEdge;
	[NonSerialized]
	public RouteEdge routeEdgeEnum;

	public void Preprocess()
	{
		try
		{
			routeEdgeEnum = (RouteEdge)Enum.Parse(typeof(RouteEdge), routeEdge);
		}
		catch (ArgumentException)
		{
			Debug.LogError("Could not parse " + routeEdge + " as " + typeof(RouteEdge).Name);
		}
	}
}

[Serializable]
public class ScheduleModality
{
	public string modality;
	public int weight = 1;
	public int daysUnderwayBase;
	public int daysUnderwayLastMile;

	[NonSerialized]
	public Modality modalityEnum;

	public void Preprocess()
	{
		// An empty modality leaves modalityEnum at its default without logging an error.
		if (modality.Equals(string.Empty))
		{
			return;
		}

		try
		{
			modalityEnum = (Modality)Enum.Parse(typeof(Modality), modality);
		}
		catch (ArgumentException)
		{
			Debug.LogError("Could not parse " + modality + " as " + typeof(Modality).Name);
		}
	}
}

[Serializable]
public class ScheduleEntry {
	public int baseCost;
	public int daysUnderwayToShow;
	public List<ScheduleModality> simulationOptions;

	public void Preprocess()
	{
		foreach (ScheduleModality smod in simulationOptions)
		{
			smod.Preprocess();
		}
	}

	/// <summary>
	/// Returns the first option matching the modality. Any option matches a Truck leg into Desti.
	/// Legs to Desti or to a hub use the base days, and all other legs use the last-mile days. When
	/// nothing matches, the result is 1.
	/// </summary>
	public int GetDaysUnderway(Location location, Location nextLocation, Modality modality) {
		foreach (ScheduleModality smod in simulationOptions) {
			// The last leg into Desti is always by truck, so any option matches it
			if (smod.modalityEnum == modality || nextLocation == Location.Desti && modality == Modality.Truck) {

                bool isFromPortToDestination = location == Location.Port && nextLocation == Location.Desti;
                bool isFromPortToHub = nextLocation == Location.South || nextLocation == Location.North;

                if (isFromPortToDestination) {
					return smod.daysUnderwayBase;
				}

				if (isFromPortToHub) {
					return smod.daysUnderwayBase;
				}

				return smod.daysUnderwayLastMile;
			}
		}

		return 1; // this shouldn't happen!
	}

	public override bool Equals(object obj)
	{
		if (obj is ScheduleEntry)
		{
			ScheduleEntry other = (ScheduleEntry)obj;
			if (daysUnderwayToShow != other.daysUnderwayToShow)
				return false;
			if (simulationOptions.Count != other.simulationOptions.Count)
				return false;
			for (int i = 0; i < simulationOptions.Count; i++)
				if (simulationOptions[i] != other.simulationOptions[i])
					return false;

			return true;
		}

		return false;
	}

	/// <summary>
	/// baseCost is left out of both Equals and the hash, so entries differing only in cost count as
	/// equal.
	/// </summary>
	public override int GetHashCode()
	{
		// may produce collisions but good enough for now
		return Mathf.FloorToInt(Mathf.Pow(daysUnderwayToShow, simulationOptions.Count));
	}
}

[Serializable]
public class WeekdayWrapper
{
	public string day;
	[NonSerialized]
	public Weekday dayEnum;

	public void Preprocess()
	{
		try
		{
			dayEnum = (Weekday)Enum.Parse(typeof(Weekday), day);
		}
		catch (ArgumentException)
		{
			Debug.LogError("Could not parse " + day + " as " + typeof(Weekday).Name);
		}
	}
}
