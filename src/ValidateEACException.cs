/*
 * An exception whose message always begins with CODE_ERROR, followed by looked-up text and, when
 * given, the caller's message.
 */
using System;

public class ValidateEACException : Exception
{
	/// <summary>
	/// Public and not readonly, so changing it affects only exceptions created afterwards.
	/// </summary>
	public static string CODE_ERROR = StringLookup.Get(1840106257);
	public ValidateEACException() : base(CODE_ERROR + StringLookup.Get(1840106197))
	{
	}

	public ValidateEACException(string message) : base(CODE_ERROR + StringLookup.Get(1840106226) + message)
	{
	}

	public ValidateEACException(string message, Exception inner) : base(CODE_ERROR + StringLookup.Get(1840106226) + message, inner)
	{
	}
}
