/*
 * Marks a task finished once a response message arrives: handling the response sets the done flag,
 * moves progress to 1, and calls any registered completion listeners with true. Listeners attach
 * through OnComplete, which returns the task so calls can be chained.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;
using Svelto.Tasks;
using PlayerIOClient;

internal partial class CompletableTask : IAbstractTask
{
	/// <summary>
	/// Multicast delegate that stays null until a listener is added, which is why Complete checks
	/// it before invoking.
	/// </summary>
	private Action<bool> onComplete;
	private bool done;
	private float currentProgress;

	protected CompletableTask(string errorHeader, string errorBody) : base(errorHeader, errorBody)
	{
	}

	protected CompletableTask(string errorHeader, string errorBody, int errorCode) : base(errorHeader, errorBody, errorCode)
	{
	}

	protected CompletableTask()
	{
	}

	/// <summary>
	/// Synchronized locks on this instance during the add.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	private void AddCompleteListener(Action<bool> listener)
	{
		onComplete += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void RemoveCompleteListener(Action<bool> listener)
	{
		onComplete -= listener;
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private void SetDone(bool value)
	{
		done = value;
	}

	public float progress
	{
		get
		{
			return currentProgress;
		}
	}

	private void SetProgress(float value)
	{
		currentProgress = value;
	}

	public IAbstractTask OnComplete(Action<bool> listener)
	{
		onComplete += listener;

		return this;
	}

	protected override void HandleResponse(Message response)
	{
		Complete();
	}

	/// <summary>
	/// State is set before listeners run, so a listener reading isDone or progress sees true and 1.
	/// </summary>
	private void Complete()
	{
		SetDone(true);

		SetProgress(1.0f);

		if (onComplete != null)
		{
			onComplete(true);
		}
	}
}
