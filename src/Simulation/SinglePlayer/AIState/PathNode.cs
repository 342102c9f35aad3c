using UnityEngine;

namespace Simulation.SinglePlayer.AIState
{
    /// <summary>
    /// A point of a path, placed under its PathController.
    /// </summary>
    internal sealed class PathNode : MonoBehaviour
    {
        public PathController Controller
        {
            get { return transform.parent.GetComponent<PathController>(); }
        }
    }
}
