using UnityEngine;

/// <summary>
/// A radar jammer cube; its power counts against the enemy radars.
/// </summary>
public class CubeRadarJammer : MonoBehaviour
{
    public float power;

    public float GetPower()
    {
        return power;
    }
}
