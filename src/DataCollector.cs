/// <summary>
/// What each game event's data starts and ends with: it is sent as a query string of key=value pairs.
/// </summary>
static class DataCollector
{
    public const string QUESTION = "?";
    public const string DATA = "&";
}
