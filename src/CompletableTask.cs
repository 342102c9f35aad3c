using System;
using UnityEngine;
using System.Runtime.CompilerServices;
using Svelto.Tasks;
using PlayerIOClient;

internal partial class CompletableTask : IAbstractTask
{
	private Action<bool> onComplete;
	private bool done;
	private float currentProgress;

	protected CompletableTask(string s, string b) : base(s, b)
	{
	}

	protected CompletableTask(string s, string b, int i) : base(s, b, i)
	{
	}

	protected CompletableTask()
	{
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void AddCompleteListener(Action<bool> a)
	{
		onComplete += a;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void RemoveCompleteListener(Action<bool> a)
	{
		onComplete -= a;
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private void SetDone(bool a)
	{
		done = a;
	}

	public float progress
	{
		get
		{
			return currentProgress;
		}
	}

	private void SetProgress(float a)
	{
		currentProgress = a;
	}

	/// <summary>
	/// Returns this so calls can be chained.
	/// </summary>
	public IAbstractTask OnComplete(Action<bool> a)
	{
		onComplete += a;

		return this;
	}

	protected override void HandleResponse(Message a)
	{
		Complete();
	}

	private void Complete()
	{
		// State is set before listeners run, so they read isDone true and progress 1.
		SetDone(true);

		SetProgress(1.0f);

		// With no listeners the delegate is null and invoking it would throw.
		if (onComplete != null)
		{
			onComplete(true);
		}
	}
}
