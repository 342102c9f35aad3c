using Svelto.Ticker;
using Svelto.IoC;

using System;
using System.Collections.Generic;

/// <summary>
/// Tracks headlight on/off per player: the local player toggles on each press edge, remote players
/// follow their reported state, and subscribers are notified of changes.
/// </summary>
sealed class MachineLightController : EngineBase, ITickable
{
    void EngineBase.OnDependenciesInjected()
    {
        SceneEvents.AddLocalPlayerSetupListener(OnLocalPlayerSpawned);
        MachineEvents.AddRemotePlayerSpawnedListener(OnRemotePlayerSpawned);
    }

    [Inject]
    public PlayerIdRegistry PlayerIdProvider
    {
        private get { return _playerIdProvider; }
        set { _playerIdProvider = value; }
    }

    [Inject]
    public SceneEvents SceneEvents
    {
        private get { return _sceneEvents; }
        set { _sceneEvents = value; }
    }

    [Inject]
    public EventBus MachineEvents
    {
        private get { return _machineEvents; }
        set { _machineEvents = value; }
    }

    [Inject]
    public EntityLookup MachineLookup
    {
        private get { return _machineLookup; }
        set { _machineLookup = value; }
    }

    private void OnLocalPlayerSpawned(int playerId)
    {
        _playerId = playerId;
        int soldierId = PlayerIdProvider.CalculateSoldierId(TargetType.Player, playerId);
        UnityEngine.GameObject playerObj = MachineLookup.GetGameObject(TargetType.Player, soldierId);

        // Throws a NullReferenceException if the lookup returns no object for this player.
        MachineInputWrapper wrapper = playerObj.GetComponentInChildren<MachineInputWrapper>();
        SetupNewPlayerData(playerId, wrapper);
    }

    private void OnRemotePlayerSpawned(PlayerSpawnInfo netEvent)
    {
        if (netEvent.character.machineInput != null)
        {
            // Only the first machine input is used for a remote player.
            SetupNewPlayerData(netEvent.playerId, netEvent.character.machineInput[0]);
        }
        else
        {
            SetupNewPlayerData(netEvent.playerId, null);
        }
    }

    private void SetupNewPlayerData(int playerId, IMachineControl machineControl)
    {
        // Without a control, the player is not polled in Tick, but light state and the callback
        // slot still exist so that subscribing and IsLightOn work.
        if (machineControl != null)
        {
            _machineControls[playerId] = machineControl;
        }

        // Every player starts with the light on.
        _lastLightState[playerId] = true;
        // The empty delegate lets later += and invocation work with no null check.
        _onReportToggleLight[playerId] = (value) => { };
    }

    public void SubscribeLight(Simulation.HeadLightSwitch headLightSwitch, Action<bool> callBack)
    {
        UnityEngine.GameObject go = EventTextCodec.FindParentWithTag(headLightSwitch.transform);
        int soldierId = MachineLookup.CalculateAssetID(TargetType.Player, go);
        int playerId = PlayerIdProvider.CalculatePlayerId(TargetType.Player, soldierId);

        // Indexing throws KeyNotFoundException if this player was never set up.
        _onReportToggleLight[playerId] += callBack;
    }

    public void UnsubscribeLight(Simulation.HeadLightSwitch headLightSwitch, Action<bool> callBack)
    {
        if (MachineLookup != null)
        {
            UnityEngine.GameObject go = EventTextCodec.FindParentWithTag(headLightSwitch.transform);
            // Skipped when the tagged parent is not a player object, so unsubscribing during
            // teardown does not throw.
            if (MachineLookup.CheckGameObjectType(TargetType.Player, go))
            {
                int soldierId = MachineLookup.CalculateAssetID(TargetType.Player, go);
                int playerId = PlayerIdProvider.CalculatePlayerId(TargetType.Player, soldierId);
                _onReportToggleLight[playerId] -= callBack;
            }
        }
    }

    public void Tick(float deltaSec)
    {
        foreach (KeyValuePair<int, IMachineControl> kvp in _machineControls)
        {
            if (kvp.Key == _playerId)
            {
                HandleLocalControl(kvp.Value.toggleLight);
            }
            else
            {
                HandleRemoteControl(kvp.Key, kvp.Value.toggleLight);
            }
        }
    }

    private void HandleLocalControl(bool value)
    {
        // A toggle fires once per press; it is not allowed again until the input reads false.
        if (value && !_waitUserReleaseToggleLight)
        {
            _waitUserReleaseToggleLight = true;

            _lastLightState[_playerId] = !_lastLightState[_playerId];
            _onReportToggleLight[_playerId](_lastLightState[_playerId]);
        }

        if (value == false)
        {
            _waitUserReleaseToggleLight = false;
        }
    }

    private void HandleRemoteControl(int playerId, bool value)
    {
        // Remote input carries the light state itself, so only changes are forwarded.
        if (value != _lastLightState[playerId])
        {
            _lastLightState[playerId] = value;
            _onReportToggleLight[playerId](value);
        }
    }

    /// <summary>
    /// Throws for a player id that was never set up.
    /// </summary>
    public bool IsLightOn(int playerId)
    {
        return _lastLightState[playerId];
    }

    private Dictionary<int, bool> _lastLightState = new Dictionary<int, bool>();
    private Dictionary<int, IMachineControl> _machineControls = new Dictionary<int, IMachineControl>();
    private Dictionary<int, Action<bool>> _onReportToggleLight = new Dictionary<int, Action<bool>>();

    private int _playerId;

    /// <summary>
    /// Shared across players, but only the local player's input reads or writes it.
    /// </summary>
    private bool _waitUserReleaseToggleLight = false;
    #region Svelto

    PlayerIdRegistry _playerIdProvider;
    SceneEvents _sceneEvents;
    EventBus _machineEvents;
    EntityLookup _machineLookup;

    #endregion
}
