using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Measures a rigidbody's speed each tick.
/// </summary>
internal abstract class SpeedometerManager : ITickable
{
    Rigidbody _rigidbody;

    protected abstract int Priority { get; }

    /// <summary>
    /// The rigidbody's speed at the last tick, in units per second.
    /// </summary>
    public float speed { get; private set; }

    protected void Register(Rigidbody rigidbody, ITicker ticker)
    {
        _rigidbody = rigidbody;
        ticker.Add(this);
    }

    public void Tick(float deltaSec)
    {
        speed = _rigidbody.velocity.magnitude;
    }
}
