using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The core cube of each team's base, whose destruction the base audio follows.
    /// </summary>
    internal sealed class TeamBaseDestructionAudioTrigger
    {
        readonly Dictionary<int, GameObject> _bases = new Dictionary<int, GameObject>();

        public void AddBase(int team, GameObject baseCube)
        {
            _bases[team] = baseCube;
        }
    }
}
