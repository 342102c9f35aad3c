using System.IO;

/// <summary>
/// A lock-on packet: who locks on to which player, the lock stage (0 when the lock ends) and the
/// locking weapon's category.
/// </summary>
sealed class LockOnPacket : SerializableData
{
    public int shooterId;
    public int targetPlayerId;
    public int lockStage;
    public ItemCategory itemCategory;

    public LockOnPacket(int shooterId, int targetPlayerId, int lockStage, ItemCategory itemCategory)
    {
        this.shooterId = shooterId;
        this.targetPlayerId = targetPlayerId;
        this.lockStage = lockStage;
        this.itemCategory = itemCategory;
    }

    /// <summary>
    /// Player ids are slots of 1 to 100, so every value fits one byte.
    /// </summary>
    public override byte[] Serialize()
    {
        return new byte[] { (byte)shooterId, (byte)targetPlayerId, (byte)lockStage, (byte)itemCategory };
    }
}
