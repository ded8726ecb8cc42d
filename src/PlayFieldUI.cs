/*
 * Keeps the play field's banners grouped by order. Each OrderField holds one order banner, the
 * contract banners confirmed for that order and a sign banner, and each banner is paired with a
 * ghost transform. Game events are matched to the field of their order and passed to the right
 * banner, and changes in membership end in ReorderBanners. That pass walks the fields in list
 * order and gives each banner and its ghost the same sibling index under bannerBase and ghostBase.
 * RemoveBanner drops fields whose banners are all gone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayFieldUI : SingletonBehaviour<PlayFieldUI>
{
    #region Classes

    [Serializable]
    public class OrderField
    {
        /// <summary>
        /// Shared by all fields, so fieldID counts up from 1 in creation order.
        /// </summary>
        static int fieldcount = 0;

        
        public int fieldID;
        public Order order;
        public OrderState orderState;

        public OrderBanner orderBanner;
        public List<ContractBanner> contractBanners = new List<ContractBanner>();
        public SignBanner signBanner;

        public OrderField(Order order, OrderState orderState)
        {
            this.fieldID = ++fieldcount;
            this.order = order;
            this.orderState = orderState;
        }

        /// <summary>
        /// RemoveBanner discards a field once all three slots are empty.
        /// </summary>
        public bool IsEmpty()
        {
            return orderBanner == null && contractBanners.Count == 0 && signBanner == null;
        }

        /// <summary>
        /// Checks the order slot, then the sign slot, then the contract list, so a banner is
        /// cleared from at most one place; an unknown banner leaves the field unchanged.
        /// </summary>
        public void RemoveBanner(BaseBanner banner)
        {
            if (orderBanner == banner)
            {
                orderBanner = null;
            }
            else if (signBanner == banner)
            {
                signBanner = null;
            }
            else
            {
                contractBanners.RemoveAll(i => i == banner);
            }
        }

        /// <summary>
        /// Places this field's banners at consecutive sibling indices starting from
        /// currentIndexPointer and returns the next free index. For example, starting at 4 with an
        /// order banner, two contracts and a sign banner uses indices 4 to 7 and returns 8.
        /// </summary>
        public int Sort(int currentIndexPointer)
        {
            if (orderBanner != null)
            {
                orderBanner.transform.SetSiblingIndex(currentIndexPointer);
                orderBanner.ghost.SetSiblingIndex(currentIndexPointer);
                ++currentIndexPointer;
            }

            contractBanners.Sort((c1, c2) =>
            {
                // sort by route type, then by generatedID
                if (c1.contractState.GetRouteType() < c2.contractState.GetRouteType())
                {
                    return -1;
                }

                if (c1.contractState.GetRouteType() == c2.contractState.GetRouteType())
                {
                    return (c1.contractState.generatedID < c2.contractState.generatedID) ? -1 : 1;
                }

                return 1;
            });
            foreach (var contractBanner in contractBanners)
            {
                contractBanner.transform.SetSiblingIndex(currentIndexPointer);
                contractBanner.ghost.SetSiblingIndex(currentIndexPointer);
                ++currentIndexPointer;
            }

            if (signBanner != null)
            {
                signBanner.transform.SetSiblingIndex(currentIndexPointer);
                signBanner.ghost.SetSiblingIndex(currentIndexPointer);
                ++currentIndexPointer;

                // The sign banner's visibility is refreshed on every reorder.
                HandleSignBanner();
            }

            return currentIndexPointer;
        }

        /// <summary>
        /// Hides the sign banner while orderState reports the route fulfilled and shows it
        /// otherwise. It is called after each contract change, so it follows the current contracts.
        /// </summary>
        public void HandleSignBanner()
        {
            if (orderState.IsRouteFulfilled(null))
            {
                signBanner.HideBanner();
            }
            else
            {
                signBanner.ShowBanner();
            }
        }
    }

    #endregion

    #region References

    [Header("References")]
    public GameState gameState;

    [Header("References")]
    public OrderBanner orderBannerPrefab;
    public ContractBanner contractBannerPrefab;
    public SignBanner signBannerPrefab;
    public SpaceBanner spaceBannerPrefab;
    public Transform ghostOrderBannerPrefab;
    public Transform ghostContractBannerPrefab;
    public Transform ghostSignBannerPrefab;

    public GameClock gameClock;
    
    public Transform ghostBase;
    public Transform bannerBase;

    #endregion
    
    #region State

    [Header("State")]
    public List<OrderField> orderFields = new List<OrderField>();

    #endregion

    protected override void OnDestroying()
    {
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnInitialize()
    {
        GameEvents.Get().onContractConfirmed += OnContractConfirmed;
        GameEvents.Get().onContractStopped += OnContractStopped;
        GameEvents.Get().onOrderCompleted += OnOrderCompleted;
        GameEvents.Get().onContractPaused += OnContractPaused;
        GameEvents.Get().onContractResumed += OnContractResumed;

        GameEvents.Get().onShipmentDeparted += OnShipmentDeparted;
        GameEvents.Get().onShipmentArrived += OnShipmentArrived;

        GameEvents.Get().onDayStarted += OnDayStarted;
    }

    #region Public Methods

    /// <summary>
    /// An order already on the field is ignored. Each order therefore has at most one field, and
    /// the handlers below can stop at the first match.
    /// </summary>
    public void AddOrder(Order orderToPlace)
    {
        if (orderFields.Find(item => item.order == orderToPlace) != null)
        {
            return;
        }

        var orderState = gameState.GetOrderStateByOrder(orderToPlace);
        var orderField = new OrderField(orderToPlace, orderState);

        // Banners and ghosts come from Pool. Each banner receives its own ghost through Setup, and
        // the sort pass later keeps the ghost at the banner's sibling index.
        orderField.orderBanner = Pool.get<OrderBanner>(bannerBase, orderBannerPrefab);
        orderField.signBanner = Pool.get<SignBanner>(bannerBase, signBannerPrefab);

        orderField.orderBanner.Setup(orderToPlace, orderState, Pool.get<Transform>(ghostBase, ghostOrderBannerPrefab));
        orderField.orderBanner.ShowBanner();
        orderField.signBanner.Setup(orderToPlace, orderState, Pool.get<Transform>(ghostBase, ghostSignBannerPrefab));
        // The field is added before ReorderBanners, so its banners get indices after those of
        // earlier fields.
        orderField.HandleSignBanner();
        
        orderFields.Add(orderField);
        ReorderBanners();
    }
    
    /// <summary>
    /// Returns null when no field's order matches or the contract has no banner.
    /// </summary>
    public ContractBanner GetContractBanner(ContractState contractState)
    {
        foreach (var orderField in orderFields)
        {
            if (orderField.order == contractState.Order)
            {
                foreach (var banner in orderField.contractBanners)
                {
                    if (banner.contractState == contractState)
                    {
                        return banner;
                    }
                }
            }
        }
        return null;
    }
    
    #endregion

    #region Event Handling

    private void OnDayStarted(Date date)
    {
        foreach (var orderField in orderFields)
        {
            orderField.orderBanner.OnDayStarted(date);
        }
    }

    void OnShipmentArrived(Shipment shipment, Location from, Location to)
    {
        // The tutorial step runs for any arrival at the destination, before and regardless of a
        // matching field.
        if (to == Location.Desti)
        {
            TutorialManager.Get().HandleTutorialStep(TutorialStep.Step11_DeliveryTooLate);
        }

        foreach (var orderField in orderFields)
        {
            if (orderField.order == shipment.Order)
            {
                if (to == Location.Desti)
                {
                    orderField.orderBanner.OnShipmentDelivery((int)gameClock.Date.day, shipment);

                    // Same-week window: the delivery is on time on or before the expected day of
                    // the shipment's week or earlier. With expected day 3 and shipment week 4, day
                    // 2 of week 4 is on time, and day 4 of week 4 or day 0 of week 5 is late.
                    if (shipment.Order.dayExpectedEnum >= shipment.Order.dayAvailableEnum)
                    {
                        orderField.orderBanner.ShowDelivery((int) gameClock.Date.day, shipment.Week, (int) gameClock.Date.day <= (int) shipment.Order.dayExpectedEnum && gameClock.Date.week <= shipment.Week);
                    }
                    // Wrapped window: the expected day falls in the next week, so any day of the
                    // shipment's own week is on time, and the next week up to the expected day.
                    if (shipment.Order.dayExpectedEnum < shipment.Order.dayAvailableEnum)
                    {
                        // && binds tighter than ||, so this reads week <= W or (day <= expected
                        // and week <= W + 1). For example, with available 5, expected 1 and W 4,
                        // day 1 of week 5 is on time and day 2 of week 5 is late.
                        orderField.orderBanner.ShowDelivery((int)gameClock.Date.day, shipment.Week, gameClock.Date.week <= shipment.Week || (int)gameClock.Date.day <= (int)shipment.Order.dayExpectedEnum && gameClock.Date.week <= shipment.Week + 1);
                    }
                }
                // Arrivals other than at the destination match the field but change nothing.
                break;
            }
        }
    }

    /// <summary>
    /// Each departure counts as a pickup for the order banner and marks the shipment's week bullet
    /// as on route.
    /// </summary>
    void OnShipmentDeparted(Shipment shipment, Location from, Location to)
    {
        foreach (var orderField in orderFields)
        {
            if (orderField.order == shipment.Order)
            {
                orderField.orderBanner.OnShipmentPickup((int) gameClock.Date.day, shipment);
                orderField.orderBanner.ShowPickup((int) gameClock.Date.day, shipment.Week);
                break;
            }
        }
    }

    /// <summary>
    /// Pause and resume only toggle the banner's pause cloth and refresh the sign banner; the
    /// banner keeps its place.
    /// </summary>
    private void OnContractResumed(ContractState contractState)
    {
        foreach (var orderField in orderFields)
        {
            if (orderField.order == contractState.Order)
            {
                foreach (var contractBanner in orderField.contractBanners)
                {
                    if (contractBanner.contractState == contractState)
                    {
                        contractBanner.SetPaused(false);
                        orderField.HandleSignBanner();
                        return;
                    }
                }
            }
        }
    }

    private void OnContractPaused(ContractState contractState)
    {
        foreach (var orderField in orderFields)
        {
            if (orderField.order.generatedID == contractState.Order.generatedID)
            {
                foreach (var contractBanner in orderField.contractBanners)
                {
                    if (contractBanner.contractState == contractState)
                    {
                        contractBanner.SetPaused(true);
                        orderField.HandleSignBanner();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A confirmed contract gets a fresh pooled banner with its own ghost. The banner is shown,
    /// joins the field's list and triggers a full reorder, so it lands among the sorted contracts.
    /// </summary>
    private void OnContractConfirmed(ContractState newContract)
    {
        foreach (var orderField in orderFields)
        {
            if (orderField.order.generatedID == newContract.Order.generatedID)
            {
                var banner = Pool.get<ContractBanner>(bannerBase, contractBannerPrefab);
                
                banner.Setup(newContract, Pool.get<Transform>(ghostBase, ghostContractBannerPrefab));
                banner.ShowBanner();
                orderField.contractBanners.Add(banner);
                orderField.HandleSignBanner();

                ReorderBanners();
                break;
            }
        }
    }

    private void OnContractStopped(ContractState oldContract)
    {
        foreach (var orderField in orderFields)
        {
            if (orderField.order.generatedID == oldContract.Order.generatedID)
            {
                foreach (var contractBanner in orderField.contractBanners)
                {
                    if (contractBanner.contractState == oldContract)
                    {
                        contractBanner.RemoveBanner();
                        orderField.HandleSignBanner();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches on the order banner, so a field whose order banner is already gone is skipped. The
    /// sign banner check uses Unity's object truth test, which is false for null or destroyed
    /// objects.
    /// </summary>
    private void OnOrderCompleted(OrderState orderState)
    {
        foreach (var orderField in orderFields)
        {
            if (orderField.orderBanner != null && orderField.orderBanner.order.generatedID == orderState.Order.generatedID)
            {
                orderField.orderBanner.RemoveBanner();
                if (orderField.signBanner)
                {
                    orderField.signBanner.RemoveBanner();
                }

                foreach (var contractBanner in orderField.contractBanners)
                {
                    contractBanner.RemoveBanner();
                }
                break;
            }
        }
    }

    #endregion

    /// <summary>
    /// The banner is cleared from every field. Empty fields are collected into a pooled temporary
    /// list and removed after the loop, because orderFields cannot change while it is being
    /// enumerated; the remaining banners are then reindexed.
    /// </summary>
    public void RemoveBanner(BaseBanner banner)
    {
        var removableFields = ListPool<OrderField>.Get();

        foreach (var orderField in orderFields)
        {
            orderField.RemoveBanner(banner);

            if (orderField.IsEmpty())
            {
                removableFields.Add(orderField);
            }
        }
        orderFields.RemoveAll(i => removableFields.Contains(i));

        ListPool<OrderField>.Put(ref removableFields);

        ReorderBanners();
    }

    /// <summary>
    /// Starts at index 0 and threads the running index through the fields, so banners are ordered
    /// by field first and then within each field.
    /// </summary>
    void ReorderBanners()
    {
        var currentIndexPointer = 0;
        foreach (var orderField in orderFields)
        {
            currentIndexPointer = orderField.Sort(currentIndexPointer);
        }
    }
}
