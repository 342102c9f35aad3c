using System;
using Simulation;
using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's fire input engine, added to the node engines root; ticked. Each frame the local
/// machine's fire input is held, it dispatches the machine's id; the frame the press starts, the
/// machine's input component tells its fire press too.
/// </summary>
sealed class FireInputEngine : INodeEngine<INode>, IEngine, INodesEngine, ITickable
{
    readonly FirePressedObservable _firePressedObservable;
    MachineInputNode _machine;
    bool _fireHeld;

    public FireInputEngine(FirePressedObservable firePressedObservable)
    {
        _firePressedObservable = firePressedObservable;
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(MachineInputNode) };
    }

    public void Add(INode node)
    {
        var machine = node as MachineInputNode;
        if (machine.ownerComponent.ownedByMe)
            _machine = machine;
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
        bool fireHeld = _machine.machineInput.fire1 > 0f;
        int machineId = _machine.ID;
        if (fireHeld && !_fireHeld)
            _machine.machineInput.firePressed.Dispatch(ref machineId);
        if (fireHeld)
            _firePressedObservable.Dispatch(ref machineId);
        _fireHeld = fireHeld;
    }
}
