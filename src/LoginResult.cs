/// <summary>
/// Whether the profile login succeeded, and the server's message.
/// </summary>
internal sealed class LoginResult
{
    bool _success;
    string _message;

    public void SetSuccess(bool success)
    {
        _success = success;
    }

    public void SetMessage(string message)
    {
        _message = message;
    }

    public bool IsSuccess()
    {
        return _success;
    }

    public string GetMessage()
    {
        return _message;
    }
}
