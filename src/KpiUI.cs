/*
 * Shows the game's KPIs: cost, CO2, workload and one reliability bar per product priority.
 * Handlers subscribe to GameEvents once in OnInitialize and write each new value to its field.
 * OnRoundStarted pulls the current totals from gameScoring, so the display is correct even before
 * any change event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class KpiUI : SingletonBehaviour<KpiUI>
{ 
    [Header("References")]
    public Text costField;
    public Text co2Field;
    public Text workloadField;
    public ReliabilityKPI highPrioReliability;
    public ReliabilityKPI midPrioReliability;
    public ReliabilityKPI lowPrioReliability;

    [Space(20f)]
    public GameScoring gameScoring;
    
    protected override void OnDestroying() { }
    
    protected override void OnEnabling() { }
    
    protected override void OnInitialize()
    {
        GameEvents.Get().onCO2Changed += OnCO2Changed;
        GameEvents.Get().onCostChanged += OnCostChanged;
        GameEvents.Get().onWorkloadChanged += OnWorkloadChanged;
        GameEvents.Get().onCountingWorkloadChanged += OnCountingWorkloadChanged;
        GameEvents.Get().onProductReliabilityChanged += onProductReliabilityChanged;
        GameEvents.Get().onRoundStarted += OnRoundStarted;
        highPrioReliability.Setup(ProductType.HighPriority);
        midPrioReliability.Setup(ProductType.MediumPriority);
        lowPrioReliability.Setup(ProductType.LowPriority);
    }


    private void OnRoundStarted()
    {
        // Passes 0 as the old value. The handlers only read the new value, so the placeholder has
        // no effect.
        OnCostChanged(0, gameScoring.Cost);
        OnCO2Changed(0, gameScoring.CO2);
        OnWorkloadChanged(0, gameScoring.Workload);
        
        highPrioReliability.SetValue(gameScoring.GetProductTypeReliability(ProductType.HighPriority));
        midPrioReliability.SetValue(gameScoring.GetProductTypeReliability(ProductType.MediumPriority));
        lowPrioReliability.SetValue(gameScoring.GetProductTypeReliability(ProductType.LowPriority));
    }

    private void onProductReliabilityChanged(ProductType type, float oldReliability, float newReliability)
    {
        // Product types other than the three priorities are ignored.
        switch (type)
        {
            case ProductType.HighPriority:
                highPrioReliability.SetValue(newReliability);
                break;
            case ProductType.MediumPriority:
                midPrioReliability.SetValue(newReliability);
                break;
            case ProductType.LowPriority:
                lowPrioReliability.SetValue(newReliability);
                break;
        }
    }
    
    private void OnCountingWorkloadChanged(bool newPaused) { }
    
    /// <summary>
    /// Workload is in seconds and shown as minutes:seconds, e.g. 125 gives 02:05. Minutes past 99
    /// print with more digits.
    /// </summary>
    private void OnWorkloadChanged(float oldWorkload, float newWorkload) 
    {
        float fullMinutes = (newWorkload / 60).floor();
        // Both parts are floored, so fractions of a second are dropped. For example, 90.7 gives 1
        // minute and 30 seconds, shown as 01:30.
        float seconds = (newWorkload - fullMinutes * 60).floor();
        
        workloadField.text = fullMinutes.ToString("00") + ":" + seconds.ToString("00");
    }
    
    private void OnCostChanged(int oldCost, int newCost)
    {
        // N0 adds group separators and no decimals, following the current culture. For example,
        // 12345 becomes 12,345 in an English culture.
        costField.text = newCost.ToString("N0");
    }
    
    private void OnCO2Changed(int oldCO2, int newCO2)
    {
        co2Field.text = newCO2.ToString("N0");
    }
}
