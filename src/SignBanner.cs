/*
 * Banner for one order: Setup passes the ghost transform to the base setup and stores the order,
 * and StartContractSigning starts SigningUI's signing for that order.
 */
using UnityEngine;

public class SignBanner : BaseBanner
{
    Order order;
    OrderState orderState;

    public SignBanner()
    {
    }

    public void Setup(Order order, OrderState orderState, Transform ghost)
    {
        this.SetupBase(ghost);
        this.order = order;
        this.orderState = orderState;
    }

    public void StartContractSigning()
    {
        SingletonBehaviour<SigningUI>.Get().StartContractSigning(this.order);
    }
}
