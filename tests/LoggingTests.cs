using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LoggingTests
{
    [Fact]
    public void ConsolePrefixesErrorsAndWarningsAndLogsAnExceptionAsTextThenAsException()
    {
        var logged = new List<string>();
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

        Assert.Equal(5, logged.Count);
        Assert.Equal("Log:plain", logged[0]);
        Assert.Equal("Error:" + StringLookup.mqu(1840106111) + "broken", logged[1]);
        Assert.Equal("Warning:" + StringLookup.mqu(1840106124) + "careful", logged[2]);
        Assert.StartsWith("Log:" + StringLookup.mqu(1840106111) + "System.InvalidOperationException: thrown", logged[3]);
        Assert.StartsWith("Exception:", logged[4]);
        Assert.Contains("thrown", logged[4]);
    }
}
