using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene on the stand-in player loop.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const float Frame = 0.02f;

    protected SceneTest()
    {
        PlayerLoop.Reset();
    }

    public virtual void Dispose()
    {
        PlayerLoop.Reset();
    }
}
