using UnityEngine;

/// <summary>
/// The fusion towers of a match, indexed by lane: team (-1 for neutral), position and rotation,
/// and the health settings they share.
/// </summary>
internal sealed class FusionTowerSpawnData
{
    public int[] towerTeams;
    public Vector3[] towerPositions;
    public Quaternion[] towerRotations;
    public int baseHealth;
    public float maxHealthScale;
    public float neutralHealthScale;
}
