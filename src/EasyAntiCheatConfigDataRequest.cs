using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Loads the anti-cheat detection messages to show the player, in the server's order.
/// </summary>
internal sealed class EasyAntiCheatConfigDataRequest : PhotonQueryRequest<ItemContainer>
{
    public EasyAntiCheatConfigDataRequest() : base("EasyAntiCheat", "GetDetectionConfig", 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 91;
    }

    protected override ItemContainer ParseResponse(OperationResponse response)
    {
        var container = new ItemContainer();
        container.items = new List<ItemDefinition>();
        foreach (string message in (string[])response.Parameters[1])
        {
            var definition = new ItemDefinition();
            definition.commMsg = message;
            container.items.Add(definition);
        }
        return container;
    }
}
