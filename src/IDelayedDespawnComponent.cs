using System.Collections.Generic;
using Svelto.ES.Legacy;
using UnityEngine;

/// <summary>
/// Bullet holes and bullet smoke with the time each appeared, the delay after which they go, and a
/// countdown run down each tick.
/// </summary>
public interface IDelayedDespawnComponent : IComponent
{
    float countdown { get; set; }
    float despawnDelay { get; }
    Dictionary<GameObject, float> bulletHoleTimingList { get; }
    Dictionary<GameObject, float> bulletSmokeTimingList { get; }
    void AddBulletObject(GameObject bulletObject, float time);
}
