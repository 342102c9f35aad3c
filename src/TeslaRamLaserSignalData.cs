using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tesla ram discharge: where it left the ram and where it hit, who fired it with which item,
/// the damage of each cube and the shot's id.
/// </summary>
sealed class TeslaRamLaserSignalData
{
    public Vector3 origin;
    public Vector3 hitPoint;
    public Vector3 direction;
    public Vector3 normal;
    public int shooterId;
    public IItemDescriptor itemDescriptor;
    public List<CubeDamage> cubes;
    public int shotId;

    public void Set(Vector3 origin, Vector3 hitPoint, Vector3 direction, Vector3 normal, int shooterId, IItemDescriptor itemDescriptor, List<CubeDamage> cubes, int shotId)
    {
        this.origin = origin;
        this.hitPoint = hitPoint;
        this.direction = direction;
        this.normal = normal;
        this.shooterId = shooterId;
        this.itemDescriptor = itemDescriptor;
        this.cubes = cubes;
        this.shotId = shotId;
    }

    /// <summary>
    /// The discharge as the hits of one shot on its target.
    /// </summary>
    public HitsData GetHits()
    {
        var hits = new HitsData { shooterId = shooterId, targetId = cubes[0].targetId, itemDescriptor = itemDescriptor };
        foreach (CubeDamage cube in cubes)
            hits.hits[cube.cube] = cube.damage;
        return hits;
    }
}
