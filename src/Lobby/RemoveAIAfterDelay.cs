using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// When an AI bot is removed: after its lifetime, or when it has not moved its respawn
    /// distance for its stuck time.
    /// </summary>
    internal sealed class RemoveAIAfterDelay : MonoBehaviour
    {
        public float totalLifeTime;
        public float respawnAfterStuck;
        public float respawnDistance;
        public AIMind mind;
    }
}
