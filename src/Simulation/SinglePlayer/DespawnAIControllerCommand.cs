using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

namespace Simulation.SinglePlayer
{
    /// <summary>
    /// Takes the machine of an AI bot, registered under its index, out of the scene.
    /// </summary>
    internal sealed class DespawnAIControllerCommand : IInjectableCommand<int>
    {
        int _aiIndex;

        [Inject] public EntityLookup EntityLookup { private get; set; }

        public ICommand Inject(int aiIndex)
        {
            _aiIndex = aiIndex;
            return this;
        }

        public void Execute()
        {
            if (EntityLookup.HasEntity(TargetType.Player, _aiIndex))
                Object.Destroy(EntityLookup.GetGameObject(TargetType.Player, _aiIndex));
        }
    }
}
