using UnityEngine;

/// <summary>
/// What the session's error windows do on OK.
/// </summary>
internal static class SessionActions
{
    public static void QuitGame()
    {
        Application.Quit();
    }
}
