/*
 * Singleton desk view for orders and contracts that switches the order paper, card wheel, contract
 * paper and laptop on and off according to how it was opened. Each Open or Start method sets
 * opened and a DisplayState and fills the relevant panels. It then pops the view with Transition,
 * enables input on all canvas groups and starts a WatchesUI workload. Close uses the stored
 * DisplayState to choose the tutorial steps to raise, whether to hand a previewed order to the
 * play field, and whether to put the desk props away. PickCard and RepickCard swap between the
 * card wheel with laptop and the contract paper while the view is open.
 */
using UnityEngine;

public class SigningUI : SingletonBehaviour<SigningUI>
{
    #region State
    /// <summary>
    /// Every Open or Start method sets this and Close reads it. Close does not reset it, so it
    /// keeps the last value until the next opening.
    /// </summary>
    private DisplayState displayState = DisplayState.None;
    private Order activeOrder;
    private ContractState activeContract;
    #endregion

    #region State
    /// <summary>
    /// Guards Close, so a second Close without a new opening does nothing and no transition or
    /// tutorial step fires twice.
    /// </summary>
    private bool opened = false;
    #endregion
    #region References
    [Header("References")]
    public OrderPaper orderPaper;
    public CardWheel cardWheel;
    public ContractPaper contract;
    public ProviderInfoLaptop laptop;
    public CanvasGroup[] canvasGroups;

    public GameObject cardboxOnDesk;
    public GameObject laptopOnDesk;
    #endregion
    #region References (PlayMaker)
    [Space(20)]
    public GameSimulation simulation;
    #endregion

    #region Overrides
    /// <summary>
    /// All panels start hidden and input is off, with the object left active and passed to
    /// Transition.PopStart, ready for the first opening call to pop it.
    /// </summary>
    protected override void OnInitialize()
    {
        orderPaper.gameObject.SetActive(false);
        cardWheel.gameObject.SetActive(false);
        contract.gameObject.SetActive(false);
        laptop.gameObject.SetActive(false);

        gameObject.SetActive(true);
        Transition.PopStart(this);

        foreach (var group in canvasGroups)
        {
            group.interactable = false;
            group.blocksRaycasts = false;
        }
    }
    protected override void OnEnabling()
    {

    }
    protected override void OnDestroying()
    {

    }
    #endregion

    private void SetCanvasGroupsEnabled(bool state)
    {
        foreach (var group in canvasGroups)
        {
            group.interactable = state;
            group.blocksRaycasts = state;
        }
    }

    public void OpenOrder(Order order)
    {
        Debug.Log("I am not sure this method is ever called. Can you let Lorrania know if this is the case?");

        opened = true;
        displayState = DisplayState.ShowingOrder;
        activeOrder = order;

        orderPaper.DisplayOrder(order);

        gameObject.SetActive(true);
        orderPaper.gameObject.SetActive(true);
        cardWheel.gameObject.SetActive(false);
        contract.gameObject.SetActive(false);
        laptop.gameObject.SetActive(false);

        Transition.Pop(this);
        SetCanvasGroupsEnabled(true);

        SingletonBehaviour<WatchesUI>.Get().StartWorkload(order.productTypeEnum);
    }
    /// <summary>
    /// Same panel setup as OpenOrder but tagged PreviewingOrder, which makes Close add the order to
    /// the play field afterwards.
    /// </summary>
    public void PreviewOrder(Order order)
    {
        opened = true;
        displayState = DisplayState.PreviewingOrder;
        activeOrder = order;

        orderPaper.DisplayOrder(order);

        gameObject.SetActive(true);
        orderPaper.gameObject.SetActive(true);
        cardWheel.gameObject.SetActive(false);
        contract.gameObject.SetActive(false);
        laptop.gameObject.SetActive(false);

        Transition.Pop(this);
        SetCanvasGroupsEnabled(true);

        SingletonBehaviour<WatchesUI>.Get().StartWorkload(order.productTypeEnum);
    }
    /// <summary>
    /// There is no active order here, so the workload uses ProductType.None; the card wheel is set
    /// to viewing-only, and StartContractSigning sets it back to false.
    /// </summary>
    public void OpenCardBox()
    {
        opened = true;
        displayState = DisplayState.ShowingLSPCards;

        gameObject.SetActive(true);
        orderPaper.gameObject.SetActive(false);
        cardWheel.gameObject.SetActive(true);
        contract.gameObject.SetActive(false);
        laptop.gameObject.SetActive(true);

        Transition.Pop(this);
        // Close unpops these desk props only for the ShowingLSPCards and PickingLSP states.
        Transition.Pop(cardboxOnDesk);
        Transition.Pop(laptopOnDesk);
        cardWheel.SetViewingOnly(true);
        SetCanvasGroupsEnabled(true);

        SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step03_Cardbox);

        SingletonBehaviour<WatchesUI>.Get().StartWorkload(ProductType.None);
    }
    public void StartContractSigning(Order order)
    {
        opened = true;
        displayState = DisplayState.PickingLSP;
        activeOrder = order;

        orderPaper.DisplayOrder(order);

        gameObject.SetActive(true);
        orderPaper.gameObject.SetActive(true);
        cardWheel.gameObject.SetActive(true);
        contract.gameObject.SetActive(false);
        laptop.gameObject.SetActive(true);

        Transition.Pop(this);
        Transition.Pop(cardboxOnDesk);
        Transition.Pop(laptopOnDesk);
        cardWheel.SetViewingOnly(false);
        SetCanvasGroupsEnabled(true);

        SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step08_Sign1st);

        SingletonBehaviour<WatchesUI>.Get().StartWorkload(order.productTypeEnum);
    }
    /// <summary>
    /// Only activeOrder is updated; activeContract keeps whatever OpenContract last stored.
    /// </summary>
    public void StartContractAdjusting(ContractState contractState)
    {
        opened = true;
        displayState = DisplayState.AdjustingContract;
        activeOrder = contractState.Order;

        orderPaper.DisplayOrder(activeOrder);

        gameObject.SetActive(true);
        orderPaper.gameObject.SetActive(true);
        cardWheel.gameObject.SetActive(false);
        contract.gameObject.SetActive(true);
        contract.SetupAdjusting(contractState);
        laptop.gameObject.SetActive(false);

        Transition.Pop(this);
        SetCanvasGroupsEnabled(true);

        SingletonBehaviour<WatchesUI>.Get().StartWorkload(contractState.Order.productTypeEnum);
    }

    public void OpenContract(ContractState contractState)
    {
        opened = true;
        displayState = DisplayState.ShowingContract;
        activeContract = contractState;
        activeOrder = contractState.Order;

        orderPaper.DisplayOrder(activeOrder);
        contract.SetupViewing(contractState);

        gameObject.SetActive(true);
        orderPaper.gameObject.SetActive(true);
        cardWheel.gameObject.SetActive(false);
        laptop.gameObject.SetActive(false);
        contract.gameObject.SetActive(true);
        Transition.Pop(this);
        SetCanvasGroupsEnabled(true);
        SingletonBehaviour<WatchesUI>.Get().StartWorkload(contractState.Order.productTypeEnum);
    }
    /// <summary>
    /// Reopens in PickingLSP but keeps the current activeOrder and leaves the card wheel and laptop
    /// as they were.
    /// </summary>
    public void Open()
    {
        opened = true;
        displayState = DisplayState.PickingLSP;

        gameObject.SetActive(true);
        Transition.Pop(this);
        SetCanvasGroupsEnabled(true);
        orderPaper.gameObject.SetActive(true);
        contract.gameObject.SetActive(false);

        SingletonBehaviour<WatchesUI>.Get().StartWorkload(ProductType.None);
    }
    public void Close()
    {
        if (!opened)
        {
            return;
        }

        opened = false;

        // A previewed order reaches the play field only when the preview is closed, followed by
        // the order banner tutorial step.
        if (displayState == DisplayState.PreviewingOrder)
        {
            SingletonBehaviour<PlayFieldUI>.Get().AddOrder(activeOrder);
            SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step07_OrderBanner);
        }

        Transition.Unpop(this);

        if (displayState == DisplayState.ShowingLSPCards)
        {
            SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step04_KPI);
        }

        // After signing, the tutorial step depends on the play field. With exactly one order
        // field, one contract banner raises Step09 and two raise Step10; any other count raises
        // neither.
        if (displayState == DisplayState.PickingLSP && SingletonBehaviour<PlayFieldUI>.Get().orderFields != null && SingletonBehaviour<PlayFieldUI>.Get().orderFields.Count == 1)
        {
            if (SingletonBehaviour<PlayFieldUI>.Get().orderFields[0].contractBanners != null && SingletonBehaviour<PlayFieldUI>.Get().orderFields[0].contractBanners.Count == 1)
            {
                SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step09_ContractBanner);
            }
            if (SingletonBehaviour<PlayFieldUI>.Get().orderFields[0].contractBanners != null && SingletonBehaviour<PlayFieldUI>.Get().orderFields[0].contractBanners.Count == 2)
            {
                SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step10_Signed2nd);
            }
        }



        // These are the two states whose openings pop the card box and laptop props, so only they
        // unpop them.
        if (displayState == DisplayState.ShowingLSPCards || displayState == DisplayState.PickingLSP)
        {
            Transition.Unpop(cardboxOnDesk);
            Transition.Unpop(laptopOnDesk);
        }

        SetCanvasGroupsEnabled(false);

        SingletonBehaviour<WatchesUI>.Get().Close();

    }

    /// <summary>
    /// Moves from choosing a provider to the contract paper: the card wheel and laptop are hidden,
    /// then the contract is set up for the active order and chosen provider before it pops.
    /// RepickCard reverses the same three transitions.
    /// </summary>
    public void PickCard(Provider provider)
    {
        Transition.Unpop(cardWheel);
        Transition.Unpop(laptop);
        contract.gameObject.SetActive(true);
        contract.Setup(activeOrder, provider);
        Transition.Pop(contract);
    }
    public void RepickCard()
    {
        Transition.Pop(cardWheel);
        Transition.Pop(laptop);
        Transition.Unpop(contract);
    }
    /// <summary>
    /// Signing goes through Close, so the PickingLSP branch there raises the contract banner
    /// tutorial steps.
    /// </summary>
    public void SignContract()
    {
        Close();
    }


    private enum DisplayState
    {
        None,
        PreviewingOrder,
        ShowingOrder,
        ShowingContract,
        ShowingLSPCards,
        AdjustingContract,
        PickingLSP
    }
}
