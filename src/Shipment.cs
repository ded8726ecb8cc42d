/*
 * Date is a week-and-weekday value that orders and advances simulation days. Shipment is a batch
 * of TEU for one order, tracked as it moves between locations. A Shipment starts at Port with no
 * next location and takes an ID from a shared static counter. Its progress toward the next node
 * blends the whole day parts remaining with the clock's progress within the current half day.
 * Completion and lateness are one-way flags whose events fire once each.
 */
using System.Collections.Generic;

[System.Serializable]
public struct Date : System.IComparable
{
	public int week;
	public Weekday day;

	public Date(int week, Weekday day)
	{
		this.week = week;
		this.day = day;
	}

	public static Date AddDaysToDate(Date date, int daysToAdd)
    {
		Date resultingDate = new Date(date.week, date.day);
        // Days are added one at a time, and Sunday rolls over to Monday of the next week. For
        // example, week 2 Sunday plus 1 gives week 3 Monday. A zero or negative count returns an
        // unchanged copy.
        for (; daysToAdd > 0; --daysToAdd)
        {
			if (resultingDate.day == Weekday.Sunday)
            {
				++resultingDate.week;
				resultingDate.day = Weekday.Monday;
            }
            else
            {
				resultingDate.day++;
            }
        }

		return resultingDate;
    }

	public int CompareTo(System.Object other)
	{
		if (other is Date)
		{
			Date otherDate = (Date)other;
			// Each date becomes week*7 plus the weekday's enum value, so dates compare correctly
			// across week boundaries.
			int thisWeekDayCount = (week * 7) + ((int)day);
			int otherWeekDayCount = (otherDate.week * 7) + ((int)otherDate.day);

			return thisWeekDayCount.CompareTo(otherWeekDayCount);
		}
		return -1; // not comparable
	}

	public override string ToString() {
		return week + "-" + day;
	}
}

public class Shipment
{
	public Shipment(OrderState orderState, int numTEU, int week)
	{
		// The ID is taken from the static counter shared by all shipments, which is then advanced.
		generatedID_InRound = nextGeneratedID;
		++nextGeneratedID;

		Order = orderState.Order;
		OrderState = orderState;
		NumTEU = numTEU;
		Week = week;

		IsCompleted = false;
		IsTooLate = false;

		Location = global::Location.Port;
		NextLocation = global::Location.None;
		DayPartsRemaining = 0;
	}

	public int generatedID_InRound;
	public int generatedID_InOrder;

	public Order Order { get; private set; }

	public OrderState OrderState { get; private set; }

	public int NumTEU { get; private set; }

	public int Week { get; private set; }

	public bool IsCompleted { get; private set; }

	public bool IsTooLate { get; private set; }

	public Modality Modality;
	public Location Location, NextLocation;

	public bool IsMoving;
	public static int nextGeneratedID = 0;

	public int DayPartsRemaining;
	public int DayPartsRemainingTotal;

	public ContractState Contract;
	public IncidentState LastIncident;

	public ContractState InitialContract;
	public HashSet<ContractState> AllContracts = new HashSet<ContractState>();

	public int NumTEUTracked;

	public Date interventionDate = new Date();
	public Location ContractAgreedLocation;
	public Date ContractAgreedDate = new Date();
	public int ContractReturnableCost;

	public float GetProgressToNextNode()
    {
		if (DayPartsRemainingTotal <= 0) {
			return 0;
        }

		// For example, with a total of 4, 3 remaining and DayProgress 0.25, 2*(0.25%0.5) is 0.5,
		// so the result is 1-(3-0.5)/4 = 0.375.
		return (1.0f - (((float)DayPartsRemaining - (2.0f * (SingletonBehaviour<GameClock>.Get().DayProgress % 0.5f))) / (float)DayPartsRemainingTotal));
	}

	// additional state flags
	public bool IsTruckingTriggered, HasEverTriggeredInsurance;

	// Events
	public GameEvents.ShipmentTooLate onShipmentTooLate;
	public GameEvents.ShipmentCompleted onShipmentCompleted;

	public void MarkCompleted() {
		// The guard makes the event fire at most once; MarkTooLate follows the same pattern.
		if (IsCompleted) return;

		IsCompleted = true;

		if (onShipmentCompleted != null) onShipmentCompleted(this);
	}

	public void MarkTooLate() {
		if (IsTooLate) return;

		IsTooLate = true;

		if (onShipmentTooLate != null) onShipmentTooLate(this);
	}
}
