/*
 * Singleton UI behaviour whose destroy, enable and initialize hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContractsUI : SingletonBehaviour<ContractsUI>
{
    protected override void OnDestroying()
    {
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnInitialize()
    {
    }
}
