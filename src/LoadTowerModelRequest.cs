using ExitGames.Client.Photon;

/// <summary>
/// Downloads the fusion tower model from the game server; the answer gets its bytes.
/// </summary>
internal sealed class LoadTowerModelRequest : PhotonQueryRequest<byte[]>
{
    const byte OperationCode = 70;
    const byte ModelParameter = 1;

    public LoadTowerModelRequest() : base("FusionTower", "LoadTowerModel", 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return OperationCode;
    }

    protected override byte[] ParseResponse(OperationResponse response)
    {
        return (byte[])response.Parameters[ModelParameter];
    }
}
