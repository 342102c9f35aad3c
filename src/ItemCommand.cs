/// <summary>
/// Command that takes a MachineRotationData record and, on Execute, unsubscribes its SlotIndex from
/// the injected subscription registry.
/// </summary>
sealed class ItemCommand : Svelto.Command.IInjectableCommand<object>
{
    private MachineRotationData _data;

    [Svelto.IoC.Inject] public EventSubscriptionRegistry Subscriptions { private get; set; }

    public Svelto.Command.ICommand Inject(object value) { _data = value as MachineRotationData; return this; }

    public void Execute()
    {
        Subscriptions.Unsubscribe(_data.SlotIndex);
    }
}
