using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The match scene: the player signs in and the game server's connection opens, as the front end
/// leaves them; then the context object starts the match's composition root, which builds the start
/// prefab, and the player's input lines reach the input stand-in at their frames.
/// </summary>
public static class MatchScene
{
    const float FrameTime = 1f / 60f;
    public const int DefaultFrames = 300;

    /// <summary>
    /// Each input line is FRAME NAME VALUE: a CharacterInputAxis name sets that axis, any other name
    /// holds the button (or key) down while VALUE is not 0.
    /// </summary>
    public static int Run(int frames, TextReader inputLines)
    {
        var input = new Dictionary<int, List<string[]>>();
        for (string line = inputLines.ReadLine(); line != null; line = inputLines.ReadLine())
        {
            string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length != 3)
                continue;
            int frame = int.Parse(fields[0]);
            if (!input.ContainsKey(frame))
                input[frame] = new List<string[]>();
            input[frame].Add(fields);
        }

        Dictionary<string, string> settings = MatchServers.Load();
        MatchServers.Register(settings);
        if (!SignIn(settings))
        {
            Console.WriteLine("[match] the sign-in failed");
            return 1;
        }
        Resources.Register(StringLookup.Get(1840015257), StartPrefab());
        SimulationContext context = new GameObject("Match").AddComponent<SimulationContext>();
        for (int frame = 0; frame < frames; frame++)
        {
            List<string[]> lines;
            if (input.TryGetValue(frame, out lines))
                foreach (string[] fields in lines)
                {
                    Console.WriteLine("[input] frame " + frame + ": " + fields[1] + " " + fields[2]);
                    float value = float.Parse(fields[2], CultureInfo.InvariantCulture);
                    if (Enum.IsDefined(typeof(CharacterInputAxis), fields[1]))
                        Input.SetAxis(fields[1], value);
                    else
                        Input.SetButton(fields[1], value != 0f);
                }
            PlayerLoop.Frame(FrameTime);
        }
        UnityEngine.Object.Destroy(context.gameObject);
        PlayerLoop.Frame(FrameTime);
        Console.WriteLine("[match] ran " + frames + " frames");
        return 0;
    }

    /// <summary>
    /// Signs in the settings' player with the sign-in service and PlayerIO, and opens the game
    /// server's connection.
    /// </summary>
    static bool SignIn(Dictionary<string, string> settings)
    {
        for (IEnumerator loading = FallbackConfig.BuildRedis(() => { }); loading.MoveNext(); )
        {
        }
        string user = settings["User"];
        RoboAuthService.Authenticate(user, settings["Password"], response =>
        {
            Authentication.User.Initialize(user, null, (string)response["userData"], false, null);
            AppContext.GetInstance().Authenticate(user, (string)response["userData"],
                client => Console.WriteLine("[match] signed in as " + client.ConnectUserId), error => { });
        }, () => { }, error => { });
        for (int frame = 0; frame < 10 && NetworkRequest.connection == null; frame++)
            PlayerLoop.Frame(FrameTime);
        ServerConnection.GetInstance().GetConnection();
        return NetworkRequest.connection != null;
    }

    /// <summary>
    /// What the match scene holds before anything spawns: the bullet holes' despawn timings.
    /// </summary>
    static GameObject StartPrefab()
    {
        var prefab = new GameObject("MatchStart");
        prefab.SetActive(false);
        prefab.AddComponent<BulletDespawnTimings>();
        return prefab;
    }
}
