using UnityEngine;

namespace Simulation.SinglePlayer.AIState
{
    /// <summary>
    /// A path AI bots drive along: the path nodes under it, and whether it suits large machines.
    /// </summary>
    internal sealed class PathController : MonoBehaviour
    {
        [SerializeField]
        bool largePath;

        public PathNode[] nodes
        {
            get { return GetComponentsInChildren<PathNode>(); }
        }

        public bool IsLargePath
        {
            get { return largePath; }
        }
    }
}
