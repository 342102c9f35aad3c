using Simulation.SinglePlayer;
using Simulation.SinglePlayer.AIState;
using Svelto.DataStructures;
using Svelto.IoC;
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

        [Inject] internal AIMindRegistry Registry { private get; set; }

        public void Initialise(FasterList<Transform> entryNodes)
        {
            Transform entryNode = entryNodes[Random.Range(0, entryNodes.Count)];
            transform.position = entryNode.position;
            transform.rotation = entryNode.rotation;
        }

        /// <summary>
        /// Heads for a free node of a path of its size, and picks the next one on arrival.
        /// </summary>
        void Update()
        {
            if (nextPathNode == null)
                nextPathNode = Registry.PickRandomPathNode(largeMachine);
            if (nextPathNode == null)
                return;
            Vector3 target = nextPathNode.transform.position;
            transform.position = Vector3.MoveTowards(transform.position, target, maxSpeed * Time.deltaTime);
            if (transform.position == target)
                nextPathNode = null;
        }
    }
}
