/*
 * Checks the logging helpers by capturing what reaches Unity's log event, standard output or the
 * registered loggers, then asserting on the captured text. Each capture is hooked before the calls
 * and unhooked in a finally block, so a failing call cannot leave a handler attached for later
 * tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class LoggingTests : SceneTest
{
    [Fact]
    public void ConsolePrefixesErrorsAndWarningsAndLogsAnExceptionAsTextThenAsException()
    {
        var logged = new List<string>();
        // Each entry joins the LogType name and the message, so one string checks both the
        // severity and the text.
        Application.LogCallback callback = (text, stackTrace, type) => logged.Add(type + ":" + text);
        Application.logMessageReceived += callback;
        try
        {
            Utility.Console.Log("plain");
            Utility.Console.LogError("broken");
            Utility.Console.LogWarning("careful");
            Utility.Console.LogException(new InvalidOperationException("thrown"));
        }
        finally
        {
            Application.logMessageReceived -= callback;
        }

        // Four calls give five entries because LogException produces two: a Log entry with the
        // same looked-up prefix LogError uses, then an Exception entry.
        Assert.Equal(5, logged.Count);
        Assert.Equal("Log:plain", logged[0]);
        Assert.Equal("Error:" + StringLookup.Get(1840106111) + "broken", logged[1]);
        Assert.Equal("Warning:" + StringLookup.Get(1840106124) + "careful", logged[2]);
        Assert.StartsWith("Log:" + StringLookup.Get(1840106111) + "System.InvalidOperationException: thrown", logged[3]);
        Assert.StartsWith("Exception:", logged[4]);
        Assert.Contains("thrown", logged[4]);
    }

    [Fact]
    public void SystemLogWritesItsTimedLineToStandardOutput()
    {
        var output = new StringWriter();
        // The real writer is saved so it can be restored; otherwise later output would keep going
        // into this StringWriter.
        TextWriter standardOutput = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            Utility.Console.SystemLog("booted");
        }
        finally
        {
            System.Console.SetOut(standardOutput);
        }

        string line = output.ToString();
        // The timestamp varies, so only the opening bracket and the looked-up parts are matched,
        // not the exact line.
        Assert.StartsWith("[", line);
        Assert.Contains(StringLookup.Get(1840106143), line);
        Assert.Contains(StringLookup.Get(1840106148) + "booted" + Environment.NewLine, line);
    }

    [Fact]
    public void UnityLoggerCallbackHandsALogFromAnotherThreadToTheMainThreadWithItsThread()
    {
        var calls = new List<string>();
        Thread worker = new Thread(() => Debug.Log("from worker"));
        Thread main = Thread.CurrentThread;
        Action<string, string, LogType, Thread> logger = (text, stackTrace, type, thread) =>
            calls.Add(text + (thread == worker ? " on worker" : string.Empty) + (Thread.CurrentThread == main ? " run on main" : string.Empty));
        UnityLoggerCallback.AddLogger(logger);
        try
        {
            PlayerLoop.Frame(Frame);
            worker.Start();
            worker.Join();
            // Empty after Join, so the worker's log was not delivered on the worker's own thread.
            Assert.Empty(calls);
            // This frame delivers the queued log on the main thread, still naming the worker as
            // its source thread.
            PlayerLoop.Frame(Frame);
        }
        finally
        {
            UnityLoggerCallback.RemoveLogger(logger);
        }

        Assert.Equal(new[] { "from worker on worker run on main" }, calls);

        // Loggers reset before the main thread runs a queued log: it reaches none.
        UnityLoggerCallback.AddLogger(logger);
        Thread late = new Thread(() => Debug.Log("late"));
        late.Start();
        late.Join();
        // Reset runs after the late log is queued but before the frame that would deliver it, so
        // that frame reaches no logger, raises nothing, and calls keeps its one entry.
        UnityLoggerCallback.Reset();
        Assert.Empty(ExceptionsLogged(() => PlayerLoop.Frame(Frame)));
        Assert.Single(calls);
    }
}
