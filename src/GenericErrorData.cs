using System;

/// <summary>
/// What an error dialog shows: header, body and the OK button's text and action.
/// </summary>
internal sealed class GenericErrorData
{
    public string header;
    public string body;
    public string okButtonText;
    public Action onOkClicked;

    public GenericErrorData()
    {
    }

    public GenericErrorData(string header, string body, string okButtonText, Action onOkClicked)
    {
        this.header = header;
        this.body = body;
        this.okButtonText = okButtonText;
        this.onOkClicked = onOkClicked;
    }
}
