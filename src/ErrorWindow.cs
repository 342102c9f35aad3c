using Svelto.Factories;
using UnityEngine;

/// <summary>
/// The match scene's error window: built through the scene's factory the first time an error is
/// shown, then reopened with each new error.
/// </summary>
internal static class ErrorWindow
{
    static IGameObjectFactory _factory;
    static GenericErrorDialogue _dialogue;

    public static void Init(IGameObjectFactory factory)
    {
        _factory = factory;
        _dialogue = null;
    }

    /// <summary>
    /// A window that is already open with an error keeps it unless the new one is to replace it.
    /// </summary>
    public static void ShowErrorWindow(GenericErrorData errorData, GameObject parent, bool replaceOpenError)
    {
        if (_dialogue == null)
        {
            GameObject window = _factory.Build("ErrorWindow");
            if (parent != null)
                window.transform.SetParent(parent.transform, false);
            _dialogue = window.GetComponent<GenericErrorDialogue>() ?? window.AddComponent<GenericErrorDialogue>();
        }
        if (_dialogue.isOpen && !replaceOpenError)
            return;
        Debug.LogError(errorData.header + ": " + errorData.body);
        _dialogue.Open(errorData);
    }

    /// <summary>
    /// Shows a failed service call's error, closing the window on OK.
    /// </summary>
    public static void ShowStandardErrorWindow(ServiceBehaviour behaviour)
    {
        var errorData = new GenericErrorData(behaviour.errorHeader, behaviour.errorBody, Localization.Get("Ok"), null);
        errorData.onOkClicked = () => _dialogue.Close();
        ShowErrorWindow(errorData, null, false);
    }
}
