using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bullet holes and bullet smoke waiting to go, each with the time it appeared, the delay after
/// which they go and the countdown the engine runs down.
/// </summary>
public sealed class BulletDespawnTimings : MonoBehaviour, IDelayedDespawnComponent
{
    public float countdown { get; set; }
    public float despawnDelay { get; set; }
    public Dictionary<GameObject, float> bulletHoleTimingList { get; private set; }
    public Dictionary<GameObject, float> bulletSmokeTimingList { get; private set; }

    void Awake()
    {
        bulletHoleTimingList = new Dictionary<GameObject, float>();
        bulletSmokeTimingList = new Dictionary<GameObject, float>();
    }

    public void AddBulletObject(GameObject bulletObject, float time)
    {
        bulletHoleTimingList[bulletObject] = time;
    }
}
