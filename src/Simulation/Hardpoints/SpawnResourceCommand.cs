/*
 * A command carries one resource. Inject stores it and returns the command so the calls can be
 * chained, and Execute adds it to the injected HardpointResources. Inject must come before
 * Execute.
 */
using Svelto.Command;
using Svelto.IoC;

namespace Simulation.Hardpoints
{
    /// <summary>
    /// Spawns the injected resource into the match.
    /// </summary>
    internal sealed class SpawnResourceCommand : ICommand
    {
        ResourceData _resource;

        [Inject] public HardpointResources Resources { private get; set; }

        public ICommand Inject(ref ResourceData resource)
        {
            _resource = resource;
            return this;
        }

        public void Execute()
        {
            Resources.Add(_resource);
        }
    }
}
