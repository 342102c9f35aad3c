using System.Collections.Generic;

/// <summary>
/// The cubes one shot hit on a target, each with its damage, and who fired with which item.
/// </summary>
sealed class HitsData
{
    public int shooterId;
    public int targetId;
    public IItemDescriptor itemDescriptor;
    public Dictionary<EquipmentItem, int> hits = new Dictionary<EquipmentItem, int>();
}
