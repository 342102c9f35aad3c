using System.Threading;
using UnityEngine;

/// <summary>
/// Reports the exceptions no screen handles, once the login screen no longer shows them.
/// </summary>
internal static class GenericErrorCatch
{
    public static void Init()
    {
        UnityLoggerCallback.RemoveLogger(OnLog);
        UnityLoggerCallback.AddLogger(OnLog);
    }

    static void OnLog(string message, string stackTrace, LogType type, Thread thread)
    {
        if (type == LogType.Exception)
            ErrorReporter.ReportError("UnhandledException", message, stackTrace, null);
    }
}
