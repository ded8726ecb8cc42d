/*
 * Keeps a finished round's statistics: one ProductStats per product, built empty for every
 * ProductType when the object is created, plus totalStats and generalWorkload. The per-product
 * entries are filled from outside, and CalculateTotal then turns them into totalStats, so
 * totalStats stays a blank ProductStats until it is called. CalculateTotal does not touch
 * generalWorkload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The numbers of a finished round, per product and in total, as GameState.GetRoundStats fills
/// them. It is written to the round log as JSON.
/// </summary>
[Serializable]
public class RoundStats
{
    [Serializable]
    public class ProductStats
    {
        // Orders
        public int totalOrders;
        public int totalTEU;

        // Shipments
        public float percentageShipmentsOnTime;
        public int shipmentsOnTime;
        public int shipmentsLate;
        public int shipmentsMissing;

        // TEU
        public float percentageTEUOnTime;
        public int teuOnTime;
        public int teuLate;
        public int teuMissing;

        // Scores
        public int costs;
        public float costsPerTEU;
        public int emissions;
        public float emissionsPerTEU;
        public float deskTime;

        // Contracts
        public int lastMileChosen;
        public int insuranceChosen;
        public int insuranceTriggered;
        public int truckingChosen;
        public int truckingTriggered;
        public int trackTraceChosen;

        /// <summary>
        /// How many used contracts each provider had, by provider ID.
        /// </summary>
        public Dictionary<string, int> providerUsedCount = new Dictionary<string, int>();

        public void IncrementProviderUsedCount(Provider provider, int amount)
        {
            // A provider ID seen for the first time starts from 0, so adding 2 and then 3 gives 5.
            // Counts are keyed by ID, so two Provider objects with the same ID share one count.
            providerUsedCount[provider.ID] = GetProviderUsedCount(provider) + amount;
        }

        public int GetProviderUsedCount(Provider provider)
        {
            int count;
            return providerUsedCount.TryGetValue(provider.ID, out count) ? count : 0;
        }
    }

    /// <summary>
    /// Each ProductType has an entry from construction on, so indexing by any product type finds
    /// one.
    /// </summary>
    public Dictionary<ProductType, ProductStats> productStats = new Dictionary<ProductType, ProductStats>();
    public ProductStats totalStats = new ProductStats();
    public float generalWorkload;

    public RoundStats()
    {
        foreach (ProductType productType in Enum.GetValues(typeof(ProductType)))
        {
            productStats.Add(productType, new ProductStats());
        }
    }

    /// <summary>
    /// Builds totalStats from every entry of productStats: counters are summed, and the
    /// percentages and per-TEU values are worked out again from the sums, the same way as per
    /// product.
    /// </summary>
    public void CalculateTotal()
    {
        // Totals start from a new object, so calling CalculateTotal twice gives the same result
        // instead of doubling, and anything written into totalStats beforehand is replaced.
        ProductStats total = new ProductStats();

        foreach (ProductStats stats in productStats.Values)
        {
            total.totalOrders += stats.totalOrders;
            total.totalTEU += stats.totalTEU;

            total.shipmentsOnTime += stats.shipmentsOnTime;
            total.shipmentsLate += stats.shipmentsLate;
            total.shipmentsMissing += stats.shipmentsMissing;

            total.teuOnTime += stats.teuOnTime;
            total.teuLate += stats.teuLate;
            total.teuMissing += stats.teuMissing;

            total.costs += stats.costs;
            total.emissions += stats.emissions;
            total.deskTime += stats.deskTime;

            total.lastMileChosen += stats.lastMileChosen;
            total.insuranceChosen += stats.insuranceChosen;
            total.insuranceTriggered += stats.insuranceTriggered;
            total.truckingChosen += stats.truckingChosen;
            total.truckingTriggered += stats.truckingTriggered;
            total.trackTraceChosen += stats.trackTraceChosen;

            foreach (KeyValuePair<string, int> used in stats.providerUsedCount)
            {
                int count;
                // For an ID not merged yet, TryGetValue leaves count at 0: ID "A" with 2 in one
                // product and 3 in another ends at 5.
                total.providerUsedCount.TryGetValue(used.Key, out count);
                total.providerUsedCount[used.Key] = count + used.Value;
            }
        }

        int shipments = total.shipmentsOnTime + total.shipmentsLate + total.shipmentsMissing;
        // With no shipments the percentage stays at 0 instead of dividing by zero.
        if (shipments > 0)
            total.percentageShipmentsOnTime = total.shipmentsOnTime / (float)shipments;

        // The percentage is a fraction from 0 to 1: 15 on time, 5 late and 4 missing TEU give 15 /
        // 24 = 0.625.
        int teu = total.teuOnTime + total.teuLate + total.teuMissing;
        if (teu > 0)
            total.percentageTEUOnTime = total.teuOnTime / (float)teu;

        // Per-TEU values divide by arrived TEU (on time plus late), and missing TEU are left out.
        // The floor of 1 keeps a round with no arrivals from dividing by zero. Costs of 1000 with
        // 15 on time and 5 late give 50 per TEU.
        float arrivedTEU = Mathf.Max(1, total.teuOnTime + total.teuLate);
        total.costsPerTEU = total.costs / arrivedTEU;
        total.emissionsPerTEU = total.emissions / arrivedTEU;

        totalStats = total;
    }
}
