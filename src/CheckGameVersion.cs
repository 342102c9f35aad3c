using System;
using PlayerIOClient;
using UnityEngine;

/// <summary>
/// Checks that this build, the number in the ClientVersion resource (0 for a local build), is the
/// latest build the server knows, and gets the player's A/B test. Any other build may not play: the
/// check throws a CheckGameVersionException, as it does when the server cannot be asked.
/// </summary>
internal sealed class CheckGameVersion : NetworkRequest
{
    public static readonly CheckGameVersion instance = new CheckGameVersion();

    Client _client;
    Action<int, ABTesting.TestInfo> _onLatestBuild;

    CheckGameVersion() : base("Version", "Checking the game version failed")
    {
    }

    public void CheckLatestBuild(Client client, Action<int, ABTesting.TestInfo> onLatestBuild)
    {
        _client = client;
        _onLatestBuild = onLatestBuild;
        Execute();
    }

    protected override Message CreateMessage()
    {
        return Message.Create("CheckLatestBuild", _client.ConnectUserId);
    }

    protected override void HandleResponse(Message response)
    {
        int latestBuild = response.GetInt(0);
        int build;
        TextAsset versionFile = Resources.Load("ClientVersion") as TextAsset;
        if (versionFile == null || !int.TryParse(versionFile.text, out build))
            build = 0;
        if (build != latestBuild)
            throw new CheckGameVersionException("build " + build + " is not the latest build " + latestBuild);
        var testInfo = new ABTesting.TestInfo(response.GetString(1), response.GetString(2));
        succeedCallback = () => _onLatestBuild(latestBuild, testInfo);
    }

    protected override void Fail(Exception exception)
    {
        throw new CheckGameVersionException(exception.Message);
    }
}
