/*
 * Track-and-trace map on the laptop. It keeps TEU counts per location and product, shows them
 * through ProductCounter widgets, and spawns a ShipmentPathTracer for each departing shipment leg.
 * Counts rise at Port when a shipment spawns and then move between locations as tracers report
 * pickups (negative) and deliveries (positive). GetPath maps a leg's endpoints to one of five
 * configured routes. Update polls the active tracers and drops finished ones after calling
 * EnsureProcessed. Open and Close only toggle the view, input, watches display and logged map
 * events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrackTraceUI : SingletonBehaviour<TrackTraceUI>
{
    [Header("State")]
    [ReadOnly] public bool isOpened;

    /// <summary>
    /// Suffixes 1 to 3 stand for HighPriority, MediumPriority and LowPriority. Desti has no counts,
    /// so deliveries there change nothing.
    /// </summary>
    [ReadOnly] public int portProduct1Count = 0;
    [ReadOnly] public int portProduct2Count = 0;
    [ReadOnly] public int portProduct3Count = 0;

    [ReadOnly] public int northProduct1Count = 0;
    [ReadOnly] public int northProduct2Count = 0;
    [ReadOnly] public int northProduct3Count = 0;

    [ReadOnly] public int southProduct1Count = 0;
    [ReadOnly] public int southProduct2Count = 0;
    [ReadOnly] public int southProduct3Count = 0;

    [Header("References")]
    public CanvasGroup[] canvasGroups;
    public GameObject laptopOnDesk;
    public Transform trackTracersContainer;

    public Text title;
    public Text portLabel;
    public Text northLabel;
    public Text southLabel;
    public Text destiLabel;

    [Header("T&T References")]
    public ProductCounter portProduct1Counter;
    public ProductCounter portProduct2Counter;
    public ProductCounter portProduct3Counter;

    public ProductCounter northProduct1Counter;
    public ProductCounter northProduct2Counter;
    public ProductCounter northProduct3Counter;

    public ProductCounter southProduct1Counter;
    public ProductCounter southProduct2Counter;
    public ProductCounter southProduct3Counter;

    public Transform routeTester;

    [Header("Routes")]
    public List<SimplePath> portToNorth;
    public List<SimplePath> portToSouth;
    public List<SimplePath> portToDestiDirect;
    public List<SimplePath> northToDesti;
    public List<SimplePath> southToDesti;

    [Header("Prefabs")]
    public ShipmentPathTracer shipmentTracerPrefab;

    private List<ShipmentPathTracer> tracers = new List<ShipmentPathTracer>();

    protected override void OnDestroying()
    {

    }

    protected override void OnEnabling()
    {

    }

    protected override void OnInitialize()
    {
        gameObject.SetActive(true);
        Transition.PopStart(this);

        foreach (var group in canvasGroups)
        {
            group.interactable = false;
            group.blocksRaycasts = false;
        }

        // The shipment event handlers are attached once, at initialization.
        SingletonBehaviour<GameEvents>.Get().onShipmentSpawned += OnShipmentSpawned;
        SingletonBehaviour<GameEvents>.Get().onShipmentArrived += OnShipmentArrived;
        SingletonBehaviour<GameEvents>.Get().onShipmentCompleted += OnShipmentCompleted;
        SingletonBehaviour<GameEvents>.Get().onShipmentDeparted += OnShipmentDeparted;

        title.LocalizeUppercase(LocalizationTag.LABEL_TRACK_TRACE);

        portLabel.LocalizeUppercase(LocalizationTag.NODE_PORT);
        northLabel.LocalizeUppercase(LocalizationTag.NODE_NORTH);
        southLabel.LocalizeUppercase(LocalizationTag.NODE_SOUTH);
        destiLabel.LocalizeUppercase(LocalizationTag.NODE_DESTI);
    }

    public void Open()
    {
        isOpened = true;
        Transition.Pop(this);
        Transition.Pop(laptopOnDesk);
        foreach (var group in canvasGroups)
        {
            group.interactable = true;
            group.blocksRaycasts = true;
        }
        SingletonBehaviour<WatchesUI>.Get().ShowTime();
        SingletonBehaviour<LoggedEvents>.Get().AddEvent(new PlayerAction_MapOpened());

        SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step02_Laptop);
    }
    public void Close()
    {
        // Guarded by isOpened, so repeated Close calls do not unpop twice or log a second
        // map-closed event.
        if (!isOpened)
        {
            return;
        }

        isOpened = false;
        Transition.Unpop(this);
        Transition.Unpop(laptopOnDesk);

        foreach (var group in canvasGroups)
        {
            group.interactable = false;
            group.blocksRaycasts = false;
        }
        SingletonBehaviour<WatchesUI>.Get().Close();
        SingletonBehaviour<LoggedEvents>.Get().AddEvent(new PlayerAction_MapClosed());
    }

    /// <summary>
    /// Routes exist only from Port to North, South or Desti and from North or South to Desti; any
    /// other pair returns null, which is passed on to the tracer's Setup.
    /// </summary>
    public List<SimplePath> GetPath(Location from, Location to)
    {
        switch (from)
        {
            case Location.Port:
                switch (to)
                {
                    case Location.North:
                        return portToNorth;
                    case Location.South:
                        return portToSouth;
                    case Location.Desti:
                        return portToDestiDirect;
                }
                break;

            case Location.North:
                switch (to)
                {
                    case Location.Desti:
                        return northToDesti;
                }
                break;

            case Location.South:
                switch (to)
                {
                    case Location.Desti:
                        return southToDesti;
                }
                break;
        }
        return null;
    }

    /// <summary>
    /// count is signed, and OnPickup passes a negative one; locations or products outside the
    /// handled cases, such as Desti or ProductType.None, are ignored. Example: a tracked shipment
    /// of 4 high-priority TEU spawns, so portProduct1Count goes from 0 to 4. When its leg to North
    /// starts it drops back to 0, and on arrival northProduct1Count rises to 4.
    /// </summary>
    private void AddTEU(int count, Location location, ProductType product)
    {
        switch (location)
        {
            case Location.Port:
                switch (product)
                {
                    case ProductType.HighPriority:
                        portProduct1Count += count;
                        portProduct1Counter.SetNumber(portProduct1Count);
                        break;
                    case ProductType.MediumPriority:
                        portProduct2Count += count;
                        portProduct2Counter.SetNumber(portProduct2Count);
                        break;
                    case ProductType.LowPriority:
                        portProduct3Count += count;
                        portProduct3Counter.SetNumber(portProduct3Count);
                        break;
                }
                break;
            case Location.North:
                switch (product)
                {
                    case ProductType.HighPriority:
                        northProduct1Count += count;
                        northProduct1Counter.SetNumber(northProduct1Count);
                        break;
                    case ProductType.MediumPriority:
                        northProduct2Count += count;
                        northProduct2Counter.SetNumber(northProduct2Count);
                        break;
                    case ProductType.LowPriority:
                        northProduct3Count += count;
                        northProduct3Counter.SetNumber(northProduct3Count);
                        break;
                }
                break;
            case Location.South:
                switch (product)
                {
                    case ProductType.HighPriority:
                        southProduct1Count += count;
                        southProduct1Counter.SetNumber(southProduct1Count);
                        break;
                    case ProductType.MediumPriority:
                        southProduct2Count += count;
                        southProduct2Counter.SetNumber(southProduct2Count);
                        break;
                    case ProductType.LowPriority:
                        southProduct3Count += count;
                        southProduct3Counter.SetNumber(southProduct3Count);
                        break;
                }
                break;
        }

    }

    /// <summary>
    /// The negated count turns a pickup into a removal from the counter at the start location.
    /// </summary>
    public void OnPickup(Shipment shipment, Location location, int numPickedUp)
    {
        AddTEU(-numPickedUp, location, shipment.Order.productTypeEnum);
    }

    public void OnDelivery(Shipment shipment, Location location, int numDelivered)
    {
        AddTEU(numDelivered, location, shipment.Order.productTypeEnum);
    }

    private void OnShipmentDeparted(Shipment shipment, Location from, Location to)
    {
        // trackTracersContainer.get supplies a tracer from the prefab, and Setup ties it to this
        // leg's route.
        ShipmentPathTracer tracer = trackTracersContainer.get(shipmentTracerPrefab);
        tracer.Setup(shipment, GetPath(from, to));
        tracers.Add(tracer);
    }

    private void OnShipmentSpawned(Shipment shipment)
    {
        AddTEU(shipment.NumTEU, Location.Port, shipment.Order.productTypeEnum);
    }

    private void OnShipmentCompleted(Shipment shipment)
    {
        
    }

    private void OnShipmentArrived(Shipment shipment, Location from, Location to)
    {
        
    }

    /// <summary>
    /// Iterates by index and steps i back after RemoveAt so the tracer that shifts into slot i is
    /// not skipped. Each finished tracer gets EnsureProcessed before it leaves the list.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < tracers.Count; i++)
        {
            var tracer = tracers[i];
            if (tracer.IsFinished())
            {
                tracer.EnsureProcessed();
                tracers.RemoveAt(i);
                i--;
            }
        }
    }

}
