using System.IO;

/// <summary>
/// The game guid a user is in, for the server to check.
/// </summary>
internal sealed class GameGuidData : SerializableData
{
    public readonly string gameGuid;
    public readonly string userName;

    public GameGuidData(string gameGuid, string userName)
    {
        this.gameGuid = gameGuid;
        this.userName = userName;
    }

    public override byte[] Serialize()
    {
        MemoryStream stream = new MemoryStream();
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(gameGuid);
            writer.Write(userName);
            return stream.ToArray();
        }
    }
}
