using System;
using System.Threading;
using UnityEngine;

// register Unity logger callback at the earliest moment in exchange of logs into a C# events

public static class UnityLoggerCallback
{
	/// <summary>
	/// The handler is subscribed on the main thread. Removing it before adding keeps it from being
	/// registered twice if this runs again.
	/// </summary>
	static UnityLoggerCallback()
	{
		MainThreadCaller.Instance.PushAction(new Action(() => {
			Application.logMessageReceivedThreaded -= new Application.LogCallback(HandleLogThreaded);
			Application.logMessageReceivedThreaded += new Application.LogCallback(HandleLogThreaded);
		}));
	}

	public static void Reset()
	{
		lock (_lock)
			_callbacks = null;
	}
	
	public static void AddLogger(Action<string, string, LogType, Thread> callback)
	{
		lock (_lock)
			_callbacks += callback;
	}
	
	public static void RemoveLogger(Action<string, string, LogType, Thread> callback)
	{
		lock (_lock)
			_callbacks -= callback;
	}
	
	// this is called on any thread
	private static void HandleLogThreaded(string logString, string stackTrace, LogType type)
	{
		Action<string, string, LogType, Thread> callbacks;
		lock (_lock)
			callbacks = _callbacks;
		if (callbacks != null)
		{
			string log = logString;
			string stack = stackTrace;
			LogType type_ = type;

			if (MainThreadCaller.isCurrentThreadMain)
            {
				callbacks(log, stack, type_, Thread.CurrentThread);
			}
			else
			{
				// Capture the logging thread here, because inside the queued action
				// Thread.CurrentThread would be the main thread. Callbacks therefore always run on
				// the main thread, and only those still added when the action runs are called.
				Thread thread = Thread.CurrentThread;
				MainThreadCaller.Instance.PushAction(() => {
					lock (_lock)
						callbacks = _callbacks;
					if (callbacks != null)
						callbacks(log, stack, type_, thread);
				});
			}
		}
	}

	private static Action<string, string, LogType, Thread> _callbacks;
	private static object                                  _lock = new object();
}
