using System;
using System.Collections.Generic;

/// <summary>
/// A state of the game, started once its dependencies are injected. It keeps an id, the player
/// names it met and the steps it advanced through; a lost connection finishes it.
/// </summary>
internal abstract class GameStateBase : EngineBase
{
    internal string stateId;
    internal bool isFinished;
    internal List<string> playerNames;
    internal readonly List<object> steps = new List<object>();

    Action<NetworkStatus> _networkStatusListeners;

    void EngineBase.OnDependenciesInjected()
    {
        Initialize();
    }

    protected abstract void Initialize();

    protected abstract void StopListening();

    protected abstract string GetStateName();

    protected virtual void ResetState()
    {
        playerNames = null;
        steps.Clear();
    }

    protected void Advance(object step)
    {
        steps.Add(step);
    }

    protected void OnConnectionLost()
    {
        isFinished = true;
        StopListening();
        ResetState();
    }

    protected void RemoveNetworkStatusListener(Action<NetworkStatus> listener)
    {
        _networkStatusListeners -= listener;
    }
}
