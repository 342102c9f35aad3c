using Svelto.IoC;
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

        [Inject] internal AIMindRegistry Registry { private get; set; }

        float _startTime;
        float _lastMoveTime;
        Vector3 _lastPosition;

        void Start()
        {
            _startTime = Time.time;
            _lastMoveTime = Time.time;
            _lastPosition = transform.position;
        }

        void Update()
        {
            if ((transform.position - _lastPosition).magnitude >= respawnDistance)
            {
                _lastPosition = transform.position;
                _lastMoveTime = Time.time;
            }
            if (Time.time - _startTime >= totalLifeTime || Time.time - _lastMoveTime >= respawnAfterStuck)
            {
                Registry.ReleaseAIMind(mind);
                Destroy(this);
            }
        }
    }
}
