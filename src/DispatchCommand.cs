/*
 * Injectable command that takes a CommandData and, when executed, asks the injected CommandService
 * to kill the voyage with that data's ID.
 */
using Svelto.Command;
using Svelto.IoC;
using Svelto.ES;
using Simulation;
using Svelto.ServiceLayer;
using UnityEngine;

sealed class DispatchCommand : IInjectableCommand<CommandData>
{
    [Inject]
    public CommandService Dispatcher { private get; set; }

    CommandData commandData;

    /// <summary>
    /// Stores the data for a later Execute call and returns itself so the calls can be chained.
    /// </summary>
    public ICommand Inject(CommandData commandData)
    {
        this.commandData = commandData;

        return this;
    }

    public void Execute()
    {
        Dispatcher.KillVoyage(commandData.ID);
    }
}
