/*
 * Sends log text to Unity's Debug log or to the process's standard output, adding looked-up prefix
 * text to errors, warnings and exceptions. Every message except plain Log is assembled in one
 * static StringBuilder, and each method holds a lock on it while building, so calls from several
 * threads don't mix their text.
 */
using System;
using System.Text;
using UnityEngine;

namespace Utility
{
	public static class Console
	{
		public static void Log(string message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void LogError(string message)
		{
			string fullMessage;

			// The builder is static and shared by all threads, so it is locked and its Length
			// reset to 0 before each reuse.
			lock (_textBuilderCache)
			{
				_textBuilderCache.Length = 0;
				_textBuilderCache.Append(StringLookup.Get(1840106111));
				_textBuilderCache.Append(message);
				fullMessage = _textBuilderCache.ToString();
			}
			
			UnityEngine.Debug.LogError(fullMessage);
		}

		public static void LogException(Exception exception)
		{
			LogException(exception, null);
		}

		public static void LogException(Exception exception, UnityEngine.Object context)
		{
			string fullMessage;

			lock (_textBuilderCache)
			{
				_textBuilderCache.Length = 0;
				// AppendLine ends the message with a newline after the exception text, which
				// includes the type, message and stack trace.
				_textBuilderCache.Append(StringLookup.Get(1840106111)).AppendLine(exception.ToString());
				fullMessage = _textBuilderCache.ToString();
			}
			
			// Unity gets a new Exception carrying only the original's text, so the original stack
			// trace appears inside the message rather than as the logged exception's own trace.
			Exception threadSafeException = new Exception(exception.ToString());
			UnityEngine.Debug.Log(fullMessage); // for mobile platforms which don't output exceptions generated on threads other than main one
			UnityEngine.Debug.LogException(threadSafeException, context);
		}

		public static void LogWarning(string message)
		{
			string fullMessage;

			lock (_textBuilderCache)
			{
				_textBuilderCache.Length = 0;
				_textBuilderCache.Append(StringLookup.Get(1840106124));
				_textBuilderCache.Append(message);
				fullMessage = _textBuilderCache.ToString();
			}
			
			UnityEngine.Debug.LogWarning(fullMessage);
		}

		public static void SystemLog(string message)
		{
			string fullMessage;

			lock (_textBuilderCache)
			{
				string utc     = DateTime.UtcNow.ToLongTimeString();
				System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();
				// Process.StartTime is a local time, so it is compared with DateTime.Now, not
				// UtcNow.
				string elapsed = (DateTime.Now - process.StartTime).ToString();
				// Disposing releases the handle that GetCurrentProcess opened.
				process.Dispose();
	
				_textBuilderCache.Length = 0;
				_textBuilderCache.Append('[').Append(utc);
				_textBuilderCache.Append(StringLookup.Get(1840106143)).Append(elapsed);
				// Drop the last three characters of the TimeSpan text, e.g. "00:01:23.4567890"
				// becomes "00:01:23.4567". A zero fraction, "00:01:23", has none to drop.
				if (elapsed.Length > 8 && elapsed[elapsed.Length - 8] == '.')
					_textBuilderCache.Length = _textBuilderCache.Length - 3;
				_textBuilderCache.Append(StringLookup.Get(1840106148)).AppendLine(message);
				fullMessage = _textBuilderCache.ToString();
			}
			
			// This goes to standard output only, not to Unity's log.
			System.Console.WriteLine(fullMessage);
		}

		private static StringBuilder _textBuilderCache = new StringBuilder(256);
	}
}
