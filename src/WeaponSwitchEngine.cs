using System;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;

/// <summary>
/// The match's weapon switch engine, added to the node engines root; ticked. It selects the local
/// machine's item in the loadout slot the player picks, in the machine's weapon order, and
/// dispatches the machine's id for the switch. The first slot is selected when the machine spawns.
/// </summary>
sealed class WeaponSwitchEngine : INodeEngine<INode>, IEngine, INodesEngine, ITickable
{
    readonly WeaponSwitchObservable _weaponSwitchObservable;
    MachineInputNode _machine;
    int _selectedSlot;

    public WeaponSwitchEngine(WeaponSwitchObservable weaponSwitchObservable)
    {
        _weaponSwitchObservable = weaponSwitchObservable;
    }

    [Inject]
    internal ItemRegistry ItemRegistry { private get; set; }

    [Inject]
    internal IWeaponOrderProvider WeaponOrderProvider { private get; set; }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(MachineInputNode) };
    }

    public void Add(INode node)
    {
        var machine = node as MachineInputNode;
        if (machine.ownerComponent.ownedByMe)
        {
            _machine = machine;
            SelectSlot(1);
        }
    }

    public void Remove(INode node)
    {
        if (node == _machine)
            _machine = null;
    }

    void ITickable.Tick(float deltaSec)
    {
        if (_machine == null)
            return;
        int slot = _machine.machineInput.machineInput.loadoutSlot;
        if (slot != 0 && slot != _selectedSlot)
            SelectSlot(slot);
    }

    /// <summary>
    /// A slot with no item in the weapon order keeps the current selection.
    /// </summary>
    void SelectSlot(int slot)
    {
        IItemDescriptor item = WeaponOrderProvider.GetSpawnSortedItems().GetItemDescriptorByIndex(slot - 1);
        if (item == null)
            return;
        _selectedSlot = slot;
        int machineId = _machine.ID;
        ItemRegistry.NotifyWeaponSelected(machineId, item);
        _weaponSwitchObservable.Dispatch(ref machineId);
    }
}
