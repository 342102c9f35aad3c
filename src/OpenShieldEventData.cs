using System.IO;
using UnityEngine;

/// <summary>
/// Tells the other players that a player opened the shields of a module slot, and their rotation.
/// </summary>
sealed class OpenShieldEventData : SerializableData
{
    public int playerId;
    public int slotIndex;
    public Quaternion rotation;

    public OpenShieldEventData(int ownerId, int slot, Quaternion shieldRotation)
    {
        playerId = ownerId;
        slotIndex = slot;
        rotation = shieldRotation;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(playerId);
            writer.Write(slotIndex);
            writer.Write(rotation.x);
            writer.Write(rotation.y);
            writer.Write(rotation.z);
            writer.Write(rotation.w);
            return stream.ToArray();
        }
    }
}
