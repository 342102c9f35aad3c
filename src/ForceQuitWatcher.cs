/*
 * Polls once a minute, and only while no sessions are open, for a file at the path held in
 * ForceQuitFilePath. If that file exists, it logs the message constant and quits the application.
 */
using System.IO;
using UnityEngine;

sealed class ForceQuitWatcher : Svelto.Ticker.ITickable
{
    const string ForceQuitFilePath = "FORCE_QUIT_FILE_PATH";
    const string ForceQuitMessage = "FORCE_QUIT_MESSAGE";

    float _elapsed;
    float _checkInterval = 60f;

    [Svelto.IoC.Inject] internal SessionTracker SessionRegistry { private get; set; }

    public void Tick(float dt)
    {
        if (!isIdle())
        {
            return;
        }

        // Time accrues only during idle ticks. The counter resets after each check, whether or not
        // the file was found.
        _elapsed += dt;
        if (_elapsed >= _checkInterval)
        {
            if (isQuitRequested())
            {
                quit();
            }
            _elapsed = 0f;
        }
    }

    bool isIdle()
    {
        return SessionRegistry.GetSessions().Count == 0;
    }

    bool isQuitRequested()
    {
        return File.Exists(ForceQuitFilePath);
    }

    void quit()
    {
        Utility.Console.Log(ForceQuitMessage);
        Application.Quit();
    }
}
