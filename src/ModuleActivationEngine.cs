using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;

/// <summary>
/// The match's module activation engine, added to the node engines root. A fire press of the local
/// machine while a module is its selected item activates that module's category.
/// </summary>
sealed class ModuleActivationEngine : INodeEngine<INode>, IEngine, INodesEngine, EngineBase
{
    readonly Dictionary<int, IItemDescriptor> _selectedItems = new Dictionary<int, IItemDescriptor>();

    [Inject]
    internal ItemRegistry ItemRegistry { private get; set; }

    [Inject]
    internal ItemCategoryEventBus ItemCategoryEvents { private get; set; }

    void EngineBase.OnDependenciesInjected()
    {
        ItemRegistry.AddWeaponSelectedListener(OnItemSelected);
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(MachineInputNode) };
    }

    public void Add(INode node)
    {
        var machine = node as MachineInputNode;
        if (machine.ownerComponent.ownedByMe)
            machine.machineInput.firePressed.observers += OnFirePressed;
    }

    public void Remove(INode node)
    {
        var machine = node as MachineInputNode;
        if (machine.ownerComponent.ownedByMe)
            machine.machineInput.firePressed.observers -= OnFirePressed;
    }

    void OnItemSelected(int machineId, IItemDescriptor item)
    {
        _selectedItems[machineId] = item;
    }

    void OnFirePressed(IMachineInputComponent machineInput, int machineId)
    {
        IItemDescriptor item;
        if (_selectedItems.TryGetValue(machineId, out item) && item is ModuleDescriptor)
            ItemCategoryEvents.RaiseCategoryActivated(item.itemCategory);
    }
}
