/*
 * Game state for being in a match. Initialize clears the finished flag, listens for player spawns,
 * builds the state id and starts an empty list of player names. Each spawn records the player's
 * name if the player is an ally, then advances the state. StopListening removes the spawn and
 * network status listeners. ResetState clears the id before the base reset. A lost connection
 * hands off to OnConnectionLost.
 */
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class InGameState : GameStateBase
{
    private ITargetLookup targetLookup;
    private EventBus playerSpawnEvents;
    private IGameSession gameSession;
    private IPlayerIdentity playerIdentity;

    [Inject]
    internal ITargetLookup TargetLookup
    {
        private get { return targetLookup; }
        set { targetLookup = value; }
    }

    [Inject]
    internal EventBus PlayerSpawnEvents
    {
        private get { return playerSpawnEvents; }
        set { playerSpawnEvents = value; }
    }

    [Inject]
    internal IGameSession GameSession
    {
        private get { return gameSession; }
        set { gameSession = value; }
    }

    [Inject]
    internal IPlayerIdentity PlayerIdentity
    {
        private get { return playerIdentity; }
        set { playerIdentity = value; }
    }

    protected override void Initialize()
    {
        isFinished = false;
        PlayerSpawnEvents.AddPlayerSpawnedListener(OnPlayerSpawned);
        string gameGuid = GameSession.GetGameGuid();
        // The state id joins the game GUID, a looked-up string and the local player id, so it
        // differs per game and per player.
        stateId = gameGuid + StringLookup.Get(1840053027) + PlayerIdentity.GetPlayerId().ToString();
        // A fresh list on each Initialize drops the names gathered in a previous session.
        playerNames = new List<string>();
    }

    protected override void StopListening()
    {
        PlayerSpawnEvents.RemovePlayerSpawnedListener(OnPlayerSpawned);
        RemoveNetworkStatusListener(OnNetworkStatusChanged);
    }

    protected override void ResetState()
    {
        stateId = null;
        base.ResetState();
    }

    protected override string GetStateName()
    {
        return GameStateKind.InGame.ToString();
    }

    private void OnPlayerSpawned(PlayerSpawnInfo spawnInfo)
    {
        if (TargetLookup.IsAllyTarget(TargetType.Player, spawnInfo.playerId))
        {
            playerNames.Add(spawnInfo.PlayerName);
        }
        // Every spawn advances the state, allied or not; only allied players' names are recorded.
        Advance(null);
    }

    private void OnNetworkStatusChanged(NetworkStatus status)
    {
        // Only a loss of connection triggers any action; other status changes are ignored.
        if (!status.IsConnected())
        {
            OnConnectionLost();
        }
    }
}
