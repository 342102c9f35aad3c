/*
 * Unity component exposing a serialized game-start string through the read-only GameStart
 * property.
 */
using Fabric;
using UnityEngine;

namespace Simulation
{
    internal class MapBasedAudioEvents : MonoBehaviour
    {
        [SerializeField]
        private string gameStart;

        public string GameStart { get { return gameStart; } }

        void Start()
        {
        }
    }
}
