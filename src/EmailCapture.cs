using System;
using Authentication;
using UnityEngine;

/// <summary>
/// Asks for the player's e-mail address the first time the account signs in on this machine, and
/// lets the login go on once it is given.
/// </summary>
public sealed class EmailCapture : MonoBehaviour
{
    public UIInput email;

    string _key;
    Action _onCaptured;

    internal void PromptForEmailCaptureIfRequired(User user, Action onCaptured)
    {
        _key = "Email:" + user.Username;
        if (PlayerPrefs.HasKey(_key))
        {
            onCaptured();
            return;
        }
        _onCaptured = onCaptured;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Wired to the e-mail input's submit.
    /// </summary>
    public void OnSubmitEmail()
    {
        PlayerPrefs.SetString(_key, email.value);
        gameObject.SetActive(false);
        _onCaptured();
    }
}
