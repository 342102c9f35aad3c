/// <summary>
/// The signed-in player's analytics session; each event goes to the log.
/// </summary>
internal static class AnalyticsSession
{
    public static void StartSession(string build, string username)
    {
        Utility.Console.Log("Analytics session of " + username + " on build " + build);
    }

    public static void SetLocation(string country)
    {
        Utility.Console.Log("Analytics location " + country);
    }
}
