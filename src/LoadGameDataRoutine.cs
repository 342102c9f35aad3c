using System;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using Svelto.Tasks;

/// <summary>
/// The login's last step: loads the server's game config into AppSettingsCache, where ConfigStore
/// reads it, showing the step on the loading screen (hidden when done if asked). A connection that
/// drops before the answer fails the routine.
/// </summary>
internal static class LoadGameDataRoutine
{
    public static ITaskRoutine Start(bool hideWhenLoaded, GenericLoadingScreen loadingScreen)
    {
        ITaskRoutine routine = TaskRunner.Instance.AllocateNewTask()
            .SetEnumeratorProvider(() => Load(hideWhenLoaded, loadingScreen));
        routine.Start();
        return routine;
    }

    static IEnumerator Load(bool hideWhenLoaded, GenericLoadingScreen loadingScreen)
    {
        loadingScreen.text = StringTableBase<StringTable>.Instance.GetString("LoginTextLoadingGameData");
        Connection connection = NetworkRequest.connection;
        Message gameData = null;
        MessageReceivedEventHandler onMessage = (sender, message) =>
        {
            if (message.Type == "LoadGameData")
                gameData = message;
        };
        connection.OnMessage += onMessage;
        connection.Send(Message.Create("LoadGameData"));
        while (gameData == null)
        {
            if (!connection.Connected)
                throw new Exception("The connection dropped while loading the game data");
            yield return null;
        }
        connection.OnMessage -= onMessage;
        var entries = new Dictionary<string, ConfigEntry>();
        for (uint i = 0; i + 1 < gameData.Count; i += 2)
            entries[gameData.GetString(i)] = new ConfigEntry { name = gameData.GetString(i + 1) };
        AppSettingsCache.ConfigEntries = entries;
        Utility.Console.Log("Loaded " + entries.Count + " game settings");
        if (hideWhenLoaded)
            loadingScreen.gameObject.SetActive(false);
    }
}
