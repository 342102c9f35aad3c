using UnityEngine;

/// <summary>
/// The game's one reader of named input buttons.
/// </summary>
internal sealed class InputManager
{
    static InputManager _instance;

    public static InputManager GetInstance()
    {
        if (_instance == null)
            _instance = new InputManager();
        return _instance;
    }

    /// <summary>
    /// True only in the frame the button went down.
    /// </summary>
    public bool GetButtonDown(string buttonName)
    {
        return Input.GetButtonDown(buttonName);
    }
}
