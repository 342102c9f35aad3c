using System;
using UnityEngine;

/// <summary>
/// The Steam sign-in panel, shown in place of the plain one when Steam runs.
/// </summary>
public sealed class SteamLogin : MonoBehaviour
{
    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    /// <summary>
    /// Links the account with the Steam user through the sign-in service.
    /// </summary>
    public void LinkWithSteam(string username, string password, Action onLinked, Action onAlreadyLinked, Action<Exception> onError)
    {
        RoboAuthService.LinkSteam(username, password, onLinked, onAlreadyLinked, onError);
    }
}
