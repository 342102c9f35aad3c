using System;

/// <summary>
/// Scene set-up notifications: the scene is ready (with the local slot) and the local player is
/// set up (with its id).
/// </summary>
sealed class SceneEvents
{
    Action<int> _sceneReady;
    Action<int> _localPlayerSetup;

    public void AddSceneReadyListener(Action<int> listener)
    {
        _sceneReady += listener;
    }

    public void RemoveSceneReadyListener(Action<int> listener)
    {
        _sceneReady -= listener;
    }

    public void AddLocalPlayerSetupListener(Action<int> listener)
    {
        _localPlayerSetup += listener;
    }

    public void RaiseLocalPlayerSetup(int playerId)
    {
        if (_localPlayerSetup != null)
        {
            _localPlayerSetup(playerId);
        }
    }

    public void NotifySceneReady(int localSlot)
    {
        if (_sceneReady != null)
            _sceneReady(localSlot);
    }
}
