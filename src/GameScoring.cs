using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the round's score: cost, CO2 and workload in total and per product. It raises no events;
/// GameSimulation announces the changes it makes.
/// </summary>
public class GameScoring : MonoBehaviour
{
    [Serializable]
    public class ProductScore
    {
        public int cost;
        public int CO2;
        public float workload;
    }

    [SerializeField] private GameState state;

    /// <summary>
    /// Holds an entry for every ProductType, None included; None takes the workload that belongs
    /// to no single product.
    /// </summary>
    public Dictionary<ProductType, ProductScore> scoreByProduct = new Dictionary<ProductType, ProductScore>();

    public int Cost { get; private set; }
    public int CO2 { get; private set; }
    public float Workload { get; private set; }

    void Awake()
    {
        foreach (ProductType productType in Enum.GetValues(typeof(ProductType)))
        {
            scoreByProduct[productType] = new ProductScore();
        }
    }

    public void IncreaseCost(ProductType productType, int amount)
    {
        scoreByProduct[productType].cost += amount;
        Cost += amount;
    }

    public void DecreaseCost(ProductType productType, int amount)
    {
        scoreByProduct[productType].cost -= amount;
        Cost -= amount;
    }

    public void IncreaseCO2(ProductType productType, int amount)
    {
        scoreByProduct[productType].CO2 += amount;
        CO2 += amount;
    }

    public void IncreaseWorkload(ProductType productType, float amount)
    {
        scoreByProduct[productType].workload += amount;
        Workload += amount;
    }

    /// <summary>
    /// The mean reliability of the product's orders that have had one measured, or NaN when there
    /// is no such order.
    /// </summary>
    public float GetProductTypeReliability(ProductType productType)
    {
        state = AlvaBex.FindObjectIfNull(state);

        float sum = 0.0f;
        int count = 0;
        foreach (OrderState orderState in state.GetOrderStates())
        {
            if (orderState.Order.productTypeEnum != productType)
                continue;

            if (orderState.GetReliabilityHistory().Count == 0)
                continue;

            sum += orderState.Reliability;
            count++;
        }

        return count > 0 ? sum / count : float.NaN;
    }
}
