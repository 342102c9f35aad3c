using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PlayerIOClient;
using UnityEngine;

/// <summary>
/// The login scene's settings (login-settings.txt) and what they give the stand-ins: the build's
/// resources, the sign-in service's accounts, and the PlayerIO server's answers, each computed
/// from the request and the settings. PlayerIO accepts the sign-in service's tokens, and the name
/// and password of its own older accounts; the anti-cheat check refuses the banned accounts.
/// </summary>
public static class LoginServers
{
    public static Dictionary<string, string> Load()
    {
        var settings = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "login-settings.txt")))
        {
            int separator = line.IndexOf('=');
            if (separator > 0 && !line.StartsWith("#"))
                settings[line.Substring(0, separator)] = line.Substring(separator + 1);
        }
        return settings;
    }

    public static void Register(Dictionary<string, string> settings)
    {
        Resources.Register("ClientVersion", new TextAsset(settings["ClientVersion"]));
        Resources.Register("FallbackConfig", new TextAsset(string.Join("\n",
            WithPrefix(settings, "fallback.").Select(pair => pair.Key + "=" + pair.Value))));
        foreach (KeyValuePair<string, string> account in WithPrefix(settings, "account."))
            RoboAuthService.Register(account.Key, account.Value);

        PlayerIOServer.Authenticator = (connectionId, arguments) =>
        {
            string userId, token, username, password, accountPassword;
            if (arguments.TryGetValue("username", out username) && arguments.TryGetValue("password", out password))
                return settings.TryGetValue("playerio." + username, out accountPassword) && accountPassword == password ? username : null;
            arguments.TryGetValue("userId", out userId);
            arguments.TryGetValue("auth", out token);
            return RoboAuthService.IsIssuedToken(userId, token) ? userId : null;
        };
        PlayerIOServer.Handle("ValidateEAC", request => Message.Create(request.Type,
            EasyAntiCheatClient.IsIssuedToken(request[0] as byte[])
            && !settings["eac.banned"].Split(',').Contains(PlayerIOServer.SenderUserId)));
        PlayerIOServer.Handle("CheckLatestBuild", request => Message.Create(request.Type, int.Parse(settings["LatestBuild"]),
            settings["ABTest"], request.GetString(0).Sum(c => c) % 2 == 0 ? "A" : "B"));
        PlayerIOServer.Handle("GetMaintenanceMode", request => Message.Create(request.Type,
            settings["MaintenanceMode"], settings["MaintenanceMessage"]));
        PlayerIOServer.Handle("LoadQualityLevel", request => Message.Create(request.Type,
            Numbers(settings["QualityLevels"]), Numbers(settings["TextureLevels"])));
        PlayerIOServer.Handle("ValidateGarages", request => Message.Create(request.Type, IsSignedIn(request)));
        PlayerIOServer.Handle("ValidateUser", request => Message.Create(request.Type, IsSignedIn(request),
            settings["Country"], settings["CountryToLanguageIdPreference"], settings["LanguagePreference"],
            int.Parse(settings["LevelChangeSize"]), int.Parse(settings["TierChangeSize"]),
            float.Parse(settings["TodFreq"], CultureInfo.InvariantCulture),
            float.Parse(settings["WeatherFreq"], CultureInfo.InvariantCulture), settings["ExtraSetting"]));
        PlayerIOServer.Handle("LoadGameData", request => Message.Create(request.Type,
            WithPrefix(settings, "config.").SelectMany(pair => new object[] { pair.Key, pair.Value }).ToArray()));
    }

    static bool IsSignedIn(Message request)
    {
        return RoboAuthService.IsIssuedToken(request.GetString(0), request.GetString(1));
    }

    static int[] Numbers(string list)
    {
        return list.Split(',').Select(int.Parse).ToArray();
    }

    static IEnumerable<KeyValuePair<string, string>> WithPrefix(Dictionary<string, string> settings, string prefix)
    {
        return settings.Where(pair => pair.Key.StartsWith(prefix))
            .Select(pair => new KeyValuePair<string, string>(pair.Key.Substring(prefix.Length), pair.Value));
    }
}
