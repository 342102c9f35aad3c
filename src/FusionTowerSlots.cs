using UnityEngine;

/// <summary>
/// Each lane's tower slot: where its tower stands and whether the local team owns it.
/// </summary>
internal sealed class FusionTowerSlots
{
    readonly Vector3[] _positions = new Vector3[(int)VerticalSlot.count];
    readonly bool[] _ownedByLocalTeam = new bool[(int)VerticalSlot.count];

    public void SetPosition(Vector3 position, int index)
    {
        _positions[index] = position;
    }

    public void SetOwnedByLocalTeam(bool owned, int index)
    {
        _ownedByLocalTeam[index] = owned;
    }
}
