/*
 * Holds one two-argument handler, replaced by SetHandler, that derived classes invoke through
 * Raise.
 */
using System;

abstract class ActionSignal<T0, T1> : ActionSignalBase
{
	Action<T0, T1> _handler;

	protected ActionSignal()
	{

	}

	public void SetHandler(Action<T0, T1> handler)
	{
		_handler = handler;
	}

	protected void Raise(T0 first, T1 second)
	{
		_handler(first, second);
	}
}
