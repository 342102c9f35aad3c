using Simulation.SinglePlayer;
using Simulation.SinglePlayer.AIState;
using Svelto.DataStructures;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Drives an AI bot: its index, its speeds and machine size, how long it lives and when it
    /// counts as stuck, how it shoots, and the path node it heads to. It starts at one of its entry
    /// nodes.
    /// </summary>
    internal sealed class AIMind : MonoBehaviour
    {
        public int aiIndex;
        public float maxSpeed;
        public float maxTurningSpeed;
        public bool largeMachine;
        public float totalLifeTime;
        public float respawnAfterStuck;
        public float respawnDistance;
        public AIShootingInfo shootingInfo;

        public PathNode nextPathNode { get; private set; }

        public void Initialise(FasterList<Transform> entryNodes)
        {
            Transform entryNode = entryNodes[Random.Range(0, entryNodes.Count)];
            transform.position = entryNode.position;
            transform.rotation = entryNode.rotation;
        }
    }
}
