// Stand-in for Svelto's ticker (Svelto.Ticker): tickables called each frame from the player loop
// through a hidden MonoBehaviour.
using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Ticker
{
    public interface ITickableBase
    {
    }

    public interface ITickable : ITickableBase
    {
        void Tick(float deltaSec);
    }

    public interface IPhysicallyTickable : ITickableBase
    {
        void PhysicsTick(float deltaSec);
    }

    public interface ITicker
    {
        void Add(ITickableBase tickable);
    }

    /// <summary>
    /// Ticks each ITickable on Update with Time.deltaTime and each IPhysicallyTickable on
    /// FixedUpdate with Time.fixedDeltaTime, in the order they were added.
    /// </summary>
    public class UnityTicker : ITicker
    {
        readonly List<ITickable> _ticked = new List<ITickable>();
        readonly List<IPhysicallyTickable> _physicallyTicked = new List<IPhysicallyTickable>();

        public UnityTicker()
        {
            new GameObject("Svelto.Ticker").AddComponent<TickBehaviour>().ticker = this;
        }

        public void Add(ITickableBase tickable)
        {
            if (tickable is ITickable)
                _ticked.Add((ITickable)tickable);
            if (tickable is IPhysicallyTickable)
                _physicallyTicked.Add((IPhysicallyTickable)tickable);
        }

        sealed class TickBehaviour : MonoBehaviour
        {
            internal UnityTicker ticker;

            void Update()
            {
                foreach (ITickable tickable in ticker._ticked.ToArray())
                    tickable.Tick(Time.deltaTime);
            }

            void FixedUpdate()
            {
                foreach (IPhysicallyTickable tickable in ticker._physicallyTicked.ToArray())
                    tickable.PhysicsTick(Time.fixedDeltaTime);
            }
        }
    }
}
