using UnityEngine;

/// <summary>
/// The error dialog widget: shows the header, body and OK text of the error it is opened with, and
/// hands the OK click to the error's own action.
/// </summary>
public sealed class GenericErrorDialogue : MonoBehaviour
{
    public UILabel headerLabel;
    public UILabel bodyLabel;
    public UILabel okButtonLabel;

    GenericErrorData _errorData;

    public bool isOpen { get; private set; }

    internal GenericErrorData errorData
    {
        get { return _errorData; }
    }

    internal void Open(GenericErrorData errorData)
    {
        _errorData = errorData;
        SetText(headerLabel, errorData.header);
        SetText(bodyLabel, errorData.body);
        SetText(okButtonLabel, errorData.okButtonText);
        gameObject.SetActive(true);
        isOpen = true;
    }

    public void Close()
    {
        isOpen = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Wired to the OK button; the error's action decides whether the dialog closes.
    /// </summary>
    public void OnOkClicked()
    {
        if (_errorData != null && _errorData.onOkClicked != null)
            _errorData.onOkClicked();
    }

    static void SetText(UILabel label, string text)
    {
        if (label != null)
            label.text = text;
    }
}
