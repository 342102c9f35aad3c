using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using PlayerIOClient;
using UnityEngine;

/// <summary>
/// The match scene's settings (match-settings.txt) and what they give the stand-ins: the build's
/// fallback config, the player's account, and the answers of the servers the match asks, each
/// computed from the request and the settings.
/// </summary>
public static class MatchServers
{
    public static Dictionary<string, string> Load()
    {
        var settings = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "match-settings.txt")))
        {
            int separator = line.IndexOf('=');
            if (separator > 0 && !line.StartsWith("#"))
                settings[line.Substring(0, separator)] = line.Substring(separator + 1);
        }
        return settings;
    }

    public static void Register(Dictionary<string, string> settings)
    {
        Resources.Register("FallbackConfig", new TextAsset(string.Join("\n",
            WithPrefix(settings, "fallback.").Select(pair => pair.Key + "=" + pair.Value))));
        RoboAuthService.Register(settings["User"], settings["Password"]);
        BoltNetwork.server = new BoltConnection { PingNetwork = float.Parse(settings["RoundTripMs"], CultureInfo.InvariantCulture) / 1000f };

        PlayerIOServer.Authenticator = (connectionId, arguments) =>
            RoboAuthService.IsIssuedToken(arguments["userId"], arguments["auth"]) ? arguments["userId"] : null;
        PlayerIOServer.Handle("GetLoadingStageData", request => Message.Create(request.Type,
            int.Parse(settings["LoadingStage"]), int.Parse(settings["LoadingStageCount"])));

        PhotonServer.Handle(OperationCode.Authenticate, request => new OperationResponse
        {
            ReturnCode = (short)(RoboAuthService.IsIssuedToken(Authentication.User.Instance().Username,
                request.Parameters[ParameterCode.ClientAuthenticationParams] as string) ? 0 : 1)
        });
        PhotonServer.Handle(OperationCode.JoinRandomGame, request => new OperationResponse { ReturnCode = (short)ExitGames.Client.Photon.LoadBalancing.ErrorCode.NoRandomMatchFound });
        PhotonServer.Handle(OperationCode.CreateGame, request => new OperationResponse
        {
            ReturnCode = (short)(request.Parameters.ContainsKey(ParameterCode.RoomName) ? 0 : 1)
        });
        string[] badgeSlot = settings["BadgeSlot"].Split(',');
        Answer(90, request => new Dictionary<byte, object>
        {
            { 1, bool.Parse(badgeSlot[0]) }, { 2, int.Parse(badgeSlot[1]) }, { 3, bool.Parse(badgeSlot[2]) }
        });
        Answer(OperationCode.RaiseEvent, request =>
        {
            MatchScene.PrintHeard();
            System.Console.WriteLine("[game server] " + (NetworkEvents.NetworkEvent)(byte)request.Parameters[ParameterCode.Code]);
            return new Dictionary<byte, object>();
        });
        Answer(47, request => new Dictionary<byte, object>
        {
            { 1, WithPrefix(settings, "weapon.").ToDictionary(weapon => weapon.Key, weapon => Stats(weapon.Value)) }
        });
        string[] currencies = settings["Currencies"].Split(',');
        Answer(64, request =>
        {
            Dictionary<string, int> items = ((Dictionary<string, int>)request.Parameters[72]).ToDictionary(item => item.Key, item => 0);
            foreach (KeyValuePair<string, string> item in WithPrefix(settings, "inventory."))
                items[uint.Parse(item.Key).ToString("x8")] = int.Parse(item.Value);
            return new Dictionary<byte, object> { { 73, items }, { 74, int.Parse(currencies[0]) }, { 75, int.Parse(currencies[1]) } };
        });
    }

    /// <summary>
    /// Answers a call of the game server with the parameters computed, tagged with the call's id.
    /// </summary>
    static void Answer(byte operationCode, System.Func<ExitGames.Client.Photon.OperationRequest, Dictionary<byte, object>> reply)
    {
        PhotonServer.Handle(operationCode, request =>
        {
            var response = new OperationResponse { Parameters = reply(request) };
            response.Parameters[0] = request.Parameters[0];
            return response;
        });
    }

    static Hashtable Stats(string list)
    {
        var stats = new Hashtable();
        foreach (string stat in list.Split(','))
            stats[stat.Split(':')[0]] = float.Parse(stat.Split(':')[1], CultureInfo.InvariantCulture);
        return stats;
    }

    static IEnumerable<KeyValuePair<string, string>> WithPrefix(Dictionary<string, string> settings, string prefix)
    {
        return settings.Where(pair => pair.Key.StartsWith(prefix))
            .Select(pair => new KeyValuePair<string, string>(pair.Key.Substring(prefix.Length), pair.Value));
    }
}
