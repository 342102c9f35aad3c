using UnityEngine;

/// <summary>
/// A radar cube; while active, its power counts against the jammers of the machines it scans.
/// </summary>
public class CubeEnemyRadar : MonoBehaviour
{
    public float power;

    public float GetPower()
    {
        return power;
    }
}
