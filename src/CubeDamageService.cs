using System.Collections.Generic;

/// <summary>
/// Takes each hit cube's damage off its health, down to zero.
/// </summary>
sealed class CubeDamageService
{
    public void ApplyDamage(Dictionary<EquipmentItem, int> hits, int shooterId, IItemDescriptor itemDescriptor)
    {
        foreach (KeyValuePair<EquipmentItem, int> hit in hits)
        {
            hit.Key.health = System.Math.Max(0, hit.Key.health - hit.Value);
        }
    }
}
