/*
 * Turns an AddResourceEventData into a ResourceData owned by the event's creator on the local
 * team, with the value 1u and AmmoType.Infinite, and runs a SpawnResourceCommand with that data.
 */
using Simulation;
using Simulation.Hardpoints;
using UnityEngine;

sealed class PlaceStructureCommand : Svelto.Command.IInjectableCommand<object>
{
    private AddResourceEventData _cmd_data;
    
    [Svelto.IoC.Inject] public ITargetLookup TargetLookup { private get; set; }
    [Svelto.IoC.Inject] public CommandBuilder CommandBuilder { private get; set; }
    public Svelto.Command.ICommand Inject(object value) { _cmd_data = value as AddResourceEventData; return this; }

    public void Execute()
    {
        ResourceData data = new ResourceData(_cmd_data.GetCreator(), TargetLookup.GetMyTeamId(), 1u, AmmoType.Infinite);
        CommandBuilder.Build<SpawnResourceCommand>().Inject(ref data).Execute();
    }
}
