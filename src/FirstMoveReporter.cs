using UnityEngine;

/// <summary>
/// Reports to the system log when the player first moved, in seconds since the game started.
/// </summary>
static class FirstMoveReporter
{
    public static void Report()
    {
        Utility.Console.SystemLog("First move after " + Time.realtimeSinceStartup + " s");
    }
}
