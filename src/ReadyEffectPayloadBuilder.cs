using System.IO;

/// <summary>
/// The ready-effect payload sent to the other players: whether the player's module in a category
/// and slot shows its ready effect. The builder is its own payload, refilled by each Set, as
/// CloakEngine reuses its message.
/// </summary>
sealed class ReadyEffectPayloadBuilder : SerializableData
{
    public bool ready;
    public int playerId;
    public int slotIndex;
    public ItemCategory category;

    public ReadyEffectPayloadBuilder Set(bool isReady, int ownerId, int slot, ItemCategory itemCategory)
    {
        ready = isReady;
        playerId = ownerId;
        slotIndex = slot;
        category = itemCategory;
        return this;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(ready);
            writer.Write(playerId);
            writer.Write(slotIndex);
            writer.Write((int)category);
            return stream.ToArray();
        }
    }
}
