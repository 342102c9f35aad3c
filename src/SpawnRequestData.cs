using System.IO;

/// <summary>
/// Asks the server for a spawn point for the named user.
/// </summary>
internal sealed class SpawnRequestData : SerializableData
{
    public readonly string userName;

    public SpawnRequestData(string userName)
    {
        this.userName = userName;
    }

    public override byte[] Serialize()
    {
        MemoryStream stream = new MemoryStream();
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(userName);
            return stream.ToArray();
        }
    }
}
