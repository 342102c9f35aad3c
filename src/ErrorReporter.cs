using System;

/// <summary>
/// Writes error reports to the system log: a code or title, the message, and the stack trace or
/// exception when there is one.
/// </summary>
internal static class ErrorReporter
{
    public static void ReportError(string errorCode, string message, string stackTrace, Exception exception)
    {
        string report = "Error report [" + errorCode + "] " + message;
        if (!string.IsNullOrEmpty(stackTrace))
            report += "\n" + stackTrace;
        if (exception != null)
            report += "\n" + exception;
        Utility.Console.SystemLog(report);
    }
}
