using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Works out the damage each cube of a target takes from a hit on one of its cubes.
/// </summary>
sealed class CubeDamageCalculator
{
    /// <summary>
    /// The hit cube takes as much damage as its health holds; the rest passes on to the machine's
    /// other live cubes, nearest first, until the damage is spent.
    /// </summary>
    public Dictionary<EquipmentItem, int> GetCubesDamage(EquipmentItem cube, int damage, IProjectileDamageStatsComponent damageStats, CollisionGrid machine, Rigidbody body, TargetType targetType)
    {
        var cubes = new List<EquipmentItem>();
        foreach (EquipmentItem item in machine.GetActiveCubes())
            if (item.IsEmpty() == false)
                cubes.Add(item);
        cubes.Sort((a, b) => GridDistance(cube, a).CompareTo(GridDistance(cube, b)));

        var damages = new Dictionary<EquipmentItem, int>();
        for (int i = 0; i < cubes.Count && damage > 0; i++)
        {
            int dealt = Mathf.Min(damage, cubes[i].health);
            damages[cubes[i]] = dealt;
            damage -= dealt;
        }
        return damages;
    }

    /// <summary>
    /// Adds one CubeDamage for each cube of the map that takes damage.
    /// </summary>
    public void CollectCubesInExplosion(int targetId, Dictionary<EquipmentItem, int> damages, ref List<CubeDamage> cubes, TargetType targetType, CollisionGrid machine)
    {
        foreach (KeyValuePair<EquipmentItem, int> damage in damages)
            if (damage.Value > 0)
                cubes.Add(new CubeDamage(targetId, damage.Key, damage.Value));
    }

    static int GridDistance(EquipmentItem from, EquipmentItem to)
    {
        int x = from.gridPosition.x - to.gridPosition.x;
        int y = from.gridPosition.y - to.gridPosition.y;
        int z = from.gridPosition.z - to.gridPosition.z;
        return x * x + y * y + z * z;
    }
}
