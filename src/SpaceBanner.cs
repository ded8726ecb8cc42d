/*
 * Banner with no data of its own; Setup only hands the ghost to the base.
 */
using UnityEngine;

public class SpaceBanner : BaseBanner
{
    public void Setup(Transform ghost)
    {
        this.SetupBase(ghost);
    }
}
