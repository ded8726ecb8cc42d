/*
 * Moves a marker for one shipment leg along a route of SimplePath segments and reports pickups and
 * deliveries of TEU to TrackTraceUI. Setup stores the shipment and route, draws a start offset and
 * builds delayCurve, which maps real progress onto a shorter visible window. Each Update
 * recomputes the percentages. The marker starts through Begin and Pickup once real progress
 * reaches the offset, and it stops through End and Deliver when IsFinished holds. EnsureProcessed
 * lets the owner force any pickup or delivery that has not been reported yet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipmentPathTracer : MonoBehaviour
{
    #region State
    [Header("State")]
    [ReadOnly]
    public bool hasTT;
    [ReadOnly]
    public Location startLocation;
    [ReadOnly]
    public Location endLocation;

    [ReadOnly]
    public float truePercent = 0;
    public AnimationCurve delayCurve;
    [ReadOnly]
    public float delayedPercent = 0;
    [ReadOnly]
    public float smoothedPercent = 0;

    [ReadOnly]
    public bool started = false;
    [ReadOnly]
    private bool pickedUp = false;
    [ReadOnly]
    public bool ended = false;
    [ReadOnly]
    private bool delivered = false;

    [ReadOnly]
    public float shipmentStartPercent;

    private Shipment shipment;
    private List<SimplePath> path;
    #endregion
    #region Settings
    [Header("Settings")]
    public AnimationCurve percentModifier;
    public AnimationCurve alpha_noTT_leavingPort;
    public AnimationCurve alpha_noTT_arrivingDesti;
    [Range(0, 1)] public float shipmentDuration = .8f;
    #endregion
    #region References
    [Header("References")]
    public Image productType;
    public Image providerLogo;
    public Text teuCount;
    public Image modalityIcon;
    public CanvasGroup noTT_fader;
    #endregion

    public void Setup(Shipment shipment, List<SimplePath> path)
    {
        this.shipment = shipment;
        this.path = path;

        // Track and trace needs both a contract and a provider whose communication level is
        // TrackAndTrace; a shipment without a contract never has it.
        hasTT = shipment.Contract != null && shipment.Contract.Provider.communicationLevelEnum == CommunicationLevel.TrackAndTrace;
        startLocation = shipment.Location;
        endLocation = shipment.NextLocation;

        // A tracked leg leaving the port marks all of the shipment's TEU as tracked, so Pickup and
        // Deliver report NumTEUTracked instead of using the port and destination rules.
        if(hasTT && startLocation==Location.Port)
        {
            shipment.NumTEUTracked = shipment.NumTEU;
        }

        productType.sprite = IconManager.GetProductIconSmall(shipment.Order.productTypeEnum);
        providerLogo.sprite = shipment.Contract!=null?IconManager.GetProviderLogo(shipment.Contract.Provider.iconIDEnum):IconManager.GetCEOLogo();
        modalityIcon.sprite = IconManager.GetSmallModalityIcon(shipment.Modality);
        teuCount.text = shipment.NumTEU.ToString();

        Randomg.UseTemporarySeed();

        // With shipmentDuration 0.8 the offset is drawn from 0 to 0.2, so the visible window from
        // offset to offset plus 0.8 stays within 0 to 1; an offset of 0.1 shows movement between
        // 10% and 90% of real progress.
        shipmentStartPercent = Randomg.Range(0, 1- shipmentDuration);

        Randomg.ReturnFromTemporarySeed();

        delayCurve = AnimationCurve.Linear(shipmentStartPercent, 0, shipmentStartPercent+ shipmentDuration, 1);
        Transition.PopStart(this, "tracer");

        // Resetting started means the UpdateDisplay call below sets the fader alpha to 0 until
        // Begin runs.
        started = false;
        pickedUp = false;
        ended = false;
        delivered = false;
        UpdatePercentages();
        UpdateDisplay();
    }

    public bool IsFinished()
    {
        // The leg is finished once End has run, once visible progress reaches 1, or once the
        // shipment has left the leg captured in Setup (its location or next location changed) or
        // is completed.
        return ended
            || delayedPercent >= 1
            || shipment.Location != startLocation
            || shipment.NextLocation != endLocation
            || shipment.IsCompleted;
    }

    private void UpdatePercentages()
    {
        truePercent = shipment.GetProgressToNextNode();
        delayedPercent = delayCurve.Evaluate(truePercent);
        smoothedPercent = percentModifier.Evaluate(delayedPercent);
    }

    private void UpdateDisplay()
    {
        if(started)
        {
            // percentModifier has already reshaped delayedPercent into smoothedPercent, and
            // path.GetPosition turns that value into a point along the route.
            transform.position = path.GetPosition(smoothedPercent);
            if(!hasTT)
            {
                // Without T&T the fader uses the larger of the curves that apply: the leaving-port
                // curve for legs starting at Port and the arriving curve for legs ending at Desti;
                // a leg matching neither stays at 0.
                float alpha = 0;
                if(startLocation == Location.Port)
                {
                    alpha = alpha.max(alpha_noTT_leavingPort.Evaluate(delayedPercent));
                }
                if(endLocation == Location.Desti)
                {
                    alpha = alpha.max(alpha_noTT_arrivingDesti.Evaluate(delayedPercent));
                }
                noTT_fader.alpha = alpha;
            }
            else
            {
                noTT_fader.alpha = 1;
            }
        }
        else
        {
            noTT_fader.alpha = 0;
        }
    }

    private void Update()
    {
        if (ended)
        {
            return;
        }

        UpdatePercentages();

        if (IsFinished())
        {
            End();
        }
        else
        {
            // Begin is triggered by comparing raw progress with the start offset, which is the
            // point where delayedPercent starts rising above 0.
            if(!started && truePercent >= shipmentStartPercent)
            {
                Begin();
            }

            UpdateDisplay();
        }
        
    }

    private void Begin()
    {
        started = true;
        Transition.Pop(this, "tracer");
        Pickup();
    }

    private void Pickup()
    {
        // Reports only on the first call. Tracked TEU are removed from the start location;
        // untracked shipments are removed only when leaving Port, which matches the full NumTEU
        // that OnShipmentSpawned adds there.
        if (!pickedUp  )
        {
            if(shipment.NumTEUTracked>0)
            {
                SingletonBehaviour<TrackTraceUI>.Get().OnPickup(shipment, startLocation, shipment.NumTEUTracked);
            }
            else if(startLocation == Location.Port)
            {
                SingletonBehaviour<TrackTraceUI>.Get().OnPickup(shipment, startLocation, shipment.NumTEU);
            }
        }
        pickedUp = true;
    }

    private void Deliver()
    {
        if(!delivered)
        {
            if (shipment.NumTEUTracked > 0)
            {
                SingletonBehaviour<TrackTraceUI>.Get().OnDelivery(shipment, endLocation, shipment.NumTEUTracked);
            }
            else if (endLocation == Location.Desti)
            {
                SingletonBehaviour<TrackTraceUI>.Get().OnDelivery(shipment, endLocation, shipment.NumTEU);
            }
        }
        delivered = true;
         
    }

    /// <summary>
    /// TrackTraceUI calls this before dropping a finished tracer. A tracer that never started
    /// reports its pickup first, and Deliver runs unless End already ran it.
    /// </summary>
    public void EnsureProcessed()
    {
        if(!started)
        {
            Pickup();
        }
        if(!ended)
        {
            Deliver();
        }
    }

    private void End()
    {
        ended = true;
        // Percentages and display are refreshed once more before delivery so the marker shows the
        // leg's final state.
        UpdatePercentages();
        UpdateDisplay();
        Deliver();
        Transition.Unpop(this, "tracer");
    }
}
