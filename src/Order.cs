/*
 * Describes a recurring order from scenario data: weeklyTEU containers each week from weekActivate
 * through weekDeactivate, available and due on given weekdays. Preprocess must run before the enum
 * fields or ToString are used, because it fills the three non-serialized enums from their strings.
 * A failed parse logs an error and leaves the remaining enums at their prior values.
 */
using System;
using UnityEngine;

[Serializable]
public class Order
{
    public int generatedID;

    public string productType;
    public int weeklyTEU;
    public int weekAnnounce;
    public int weekActivate;
    public int weekDeactivate;
    public string dayAvailable;
    public string dayExpected;

    [NonSerialized]
    public ProductType productTypeEnum;
    [NonSerialized]
    public Weekday dayAvailableEnum;
    [NonSerialized]
    public Weekday dayExpectedEnum;

    public void Preprocess() {
        try {
            productTypeEnum = (ProductType) Enum.Parse(typeof(ProductType), productType);
            dayAvailableEnum = (Weekday) Enum.Parse(typeof(Weekday), dayAvailable);
            dayExpectedEnum = (Weekday) Enum.Parse(typeof(Weekday), dayExpected);
        } catch (ArgumentException) {
            Debug.LogError("Could not parse the product or days of order " + productType + ", " + dayAvailable + ", " + dayExpected);
        }
    }

    public int TotalTEU
    {
        get
        {
            // Both end weeks count: weeks 1 to 3 at 5 TEU give 5 * (1 + 3 - 1) = 15.
            return weeklyTEU * (1 + weekDeactivate - weekActivate);
        }
    }

    public override string ToString() {
        // Product and day names are cut to their first two letters and weeks are zero-padded to
        // three digits, so week 3 shows as 003.
        return string.Format("Order: {0}, Weeks: {1, 2} - {2, 2}, Schedule: {3, 2} - {4, 2}", productTypeEnum.ToString().Substring(0, 2), weekActivate.ToString("D3"), weekDeactivate.ToString("D3"), dayAvailableEnum.ToString().Substring(0, 2), dayExpectedEnum.ToString().Substring(0, 2));
    }
}
