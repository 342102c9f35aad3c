/// <summary>
/// The server's system mode. In maintenance it is an error whose text, tagged as a client version
/// mismatch, closes the game.
/// </summary>
internal sealed class GetMaintenanceModeResponse
{
    readonly string _mode;
    readonly string _message;

    public GetMaintenanceModeResponse(string mode, string message)
    {
        _mode = mode;
        _message = message;
    }

    public bool IsError()
    {
        return _mode == GameConstants.MAINTENANCE_MODE;
    }

    public string GetError()
    {
        return string.Format(StaticConfigurationData.GetErrorMessage(GameDataKeys.MAINTENANCE_MODE), "clientversionmismatch", _message);
    }
}
