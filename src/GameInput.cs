/// <summary>
/// The player's contract actions. A draft made here hands its own schedule, option, status and
/// abort events on to GameEvents; confirming, pausing, resuming and stopping reach GameEvents from
/// ContractState itself.
/// </summary>
public class GameInput
{
    public static ContractState CreateDraftContract(OrderState orderState, ProviderState providerState)
    {
        ContractState contract = new ContractState(orderState, providerState);
        AnnounceDraft(contract);
        return contract;
    }

    /// <summary>
    /// The draft replaces the given contract once it is confirmed.
    /// </summary>
    public static ContractState CreateDraftContractFromExisting(ContractState contract)
    {
        ContractState draft = contract.CreateDraftCopy();
        AnnounceDraft(draft);
        return draft;
    }

    public static void ConfirmContract(ContractState contract)
    {
        contract.ConfirmContract();
    }

    /// <summary>
    /// Like ScenarioImporter does for orders and incidents, the handlers GameEvents holds now are
    /// combined into the contract's own delegates.
    /// </summary>
    static void AnnounceDraft(ContractState contract)
    {
        GameEvents events = SingletonBehaviour<GameEvents>.Get();

        contract.onContractScheduleChange += events.onContractScheduleChange;
        contract.onContractOptionChange += events.onContractOptionChange;
        contract.onContractStatusChange += events.onContractStatusChange;
        contract.onContractAborted += events.onContractAborted;

        if (events.onContractCreated != null)
            events.onContractCreated(contract);
    }
}
