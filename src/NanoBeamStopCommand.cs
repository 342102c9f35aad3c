using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Looks up the impacted object and dispatches its local instance id to stop the nano beam.
/// </summary>
sealed class NanoBeamStopCommand : Svelto.Command.IInjectableCommand<object>
{
    OnGrenadeProjectileImpacted _param;

    ITeamInfo _teamInfo;

    SessionState _sessionState;

    PlayerIdRegistry _playerRegistry;

    CubeViewResolver _objectLocator;

    Simulation.NetworkStopNanoBeamObservable _stopObservable;

    [Inject]
    public ITeamInfo TeamInfo
    {
        set { _teamInfo = value; }
        private get { return _teamInfo; }
    }

    [Inject]
    public SessionState SessionState
    {
        set { _sessionState = value; }
        private get { return _sessionState; }
    }

    [Inject]
    public PlayerIdRegistry PlayerRegistry
    {
        set { _playerRegistry = value; }
        private get { return _playerRegistry; }
    }

    [Inject]
    public CubeViewResolver ObjectLocator
    {
        set { _objectLocator = value; }
        private get { return _objectLocator; }
    }

    [Inject]
    public Simulation.NetworkStopNanoBeamObservable StopObservable
    {
        set { _stopObservable = value; }
        private get { return _stopObservable; }
    }

    public ICommand Inject(object param)
    {
        // A parameter of another type leaves _param null, and Execute then throws.
        _param = param as OnGrenadeProjectileImpacted;
        return this;
    }

    public void Execute()
    {
        int playerId = _param.playerId;
        Byte3 cubePosition = _param.cubePosition;

        GameObject projectile = _objectLocator.GetPlayerCubeObject(cubePosition, playerId);

        // Nothing is dispatched when no object was found.
        if (!IsMissing(projectile))
        {
            int localProjectileID = projectile.GetInstanceID();
            _stopObservable.Dispatch(ref localProjectileID);
        }
    }

    private bool IsMissing(GameObject projectile)
    {
        return projectile == null;
    }
}
