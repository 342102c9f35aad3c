/// <summary>
/// Sends the client's loading progress and ping figures to the system log.
/// </summary>
internal static class FpsMemLagMonitor
{
    public static void SendUserLoadingProgress(int sequenceId, int percentTens, int remainingUnits, int percentUnits)
    {
        Utility.Console.SystemLog("Loading progress: stage " + sequenceId + ", " + percentTens + " tens, "
            + percentUnits + " units, " + remainingUnits + " units left");
    }

    public static void AppendEntityCounter(int sequenceId, int count)
    {
        Utility.Console.SystemLog("Loading stage " + sequenceId + ": " + count + " stages no slower");
    }

    public static void AppendProgressRatio(int sequenceId, float ratio)
    {
        Utility.Console.SystemLog("Loading stage " + sequenceId + ": unfinished ratio " + ratio);
    }

    public static void ReportAveragePing(float averagePing)
    {
        Utility.Console.SystemLog("Average ping: " + averagePing + " ms");
    }
}
