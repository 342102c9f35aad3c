/*
 * Drives the client's server connections, sessions and connection manager against PhotonServer and
 * PlayerIOServer, which the tests control, one frame at a time. Servers.Start clears the shared
 * static connection and player state and installs default answers: sign-in accepted for the
 * pilot's token, no free random room, room creation accepted when a room is named, and PlayerIO
 * sign-in by password. It also builds a game-object factory whose scripts are recorded in built.
 * Tests then register their own answers, push server events and call Servers.Run, so the player
 * loop delivers responses, callbacks and coroutine steps before the assertions check the result.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using PlayerIOClient;
using System.Reflection;
using SocialServiceLayer.Photon;
using Svelto.Context;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

/// <summary>
/// What the start sets up for the servers: the app ids, the signed-in user, the Photon server's
/// sign-in and rooms (a room is made when none is free), and the PlayerIO sign-in.
/// </summary>
internal static class Servers
{
    /// <summary>
    /// The sign-in handler answers 0 only when ClientAuthenticationParams equals this value, which
    /// Start gives the user below; any other value is answered 1.
    /// </summary>
    public const string Token = "token-of-pilot";

    /// <summary>
    /// Holds the scripts currently added through the factory, kept in step by Root; Dialogue
    /// searches it for the error window.
    /// </summary>
    public static readonly List<MonoBehaviour> built = new List<MonoBehaviour>();

    public static void Start()
    {
        // These connections, players and recorded scripts are static and outlive a test, so they
        // are cleared first; otherwise one test would find the previous test's connection.
        PhotonServer.Reset();
        PlayerIOServer.Reset();
        ServiceRequestBase.sendOperation = null;
        NetworkRequest.connection = null;
        PhotonSession.connection = null;
        GameDataStore.Players.Clear();
        built.Clear();
        // Replaces the cached entries with just the two app ids, under the keys the connections
        // read.
        AppSettingsCache.ConfigEntries = new Dictionary<string, ConfigEntry>
        {
            { "ServerAppId", new ConfigEntry { name = "server-app" } },
            { "SessionAppId", new ConfigEntry { name = "session-app" } }
        };
        Authentication.User.Initialize("pilot", null, Token, false, null);
        // The factory reports each script it adds or removes to Root, which is how built stays
        // current.
        AppContext.GetInstance().SetGameObjectFactory(new GameObjectFactory(new Root()));
        PhotonServer.Handle(OperationCode.Authenticate, request => new OperationResponse
        {
            ReturnCode = (short)(Token.Equals(request.Parameters[ParameterCode.ClientAuthenticationParams]) ? 0 : 1)
        });
        // No random room is ever found, so a client that wants a room must go on to CreateGame,
        // and that succeeds only when the request names a room.
        PhotonServer.Handle(OperationCode.JoinRandomGame, request => new OperationResponse { ReturnCode = (short)ExitGames.Client.Photon.LoadBalancing.ErrorCode.NoRandomMatchFound });
        PhotonServer.Handle(OperationCode.CreateGame, request => new OperationResponse
        {
            ReturnCode = (short)(request.Parameters.ContainsKey(ParameterCode.RoomName) ? 0 : 1)
        });
        // Returns the user name when the password matches and null otherwise; JoinWorld and
        // StartConnectionManager sign in with the matching pair.
        PlayerIOServer.Authenticator = (connectionId, arguments) => arguments["password"] == "secret" ? arguments["username"] : null;
    }

    /// <summary>
    /// Answers the operation with the parameters computed from the request, tagged with the
    /// request's call id.
    /// </summary>
    public static void Handle(byte operationCode, Func<Dictionary<byte, object>, Dictionary<byte, object>> reply)
    {
        // Key 0 of the reply is overwritten with the request's own key 0, so the client can pair
        // the answer with its call. For example, a request carrying 7 under key 0 gets 7 back
        // under key 0, whatever reply put there.
        PhotonServer.Handle(operationCode, request =>
        {
            var response = new OperationResponse { Parameters = reply(request.Parameters) };
            response.Parameters[0] = request.Parameters[0];
            return response;
        });
    }

    public static void Run(int frames)
    {
        // Each frame advances 0.02 s, the default fixedDeltaTime, so Run(10) moves game time on by
        // 0.2 s.
        PlayerLoop.Frames(frames, 0.02f);
    }

    /// <summary>
    /// Signs in to PlayerIO and joins the world's room, as the match's start-up does.
    /// </summary>
    public static void JoinWorld()
    {
        // The error callback throws, so a failed sign-in fails the test. The two frames let the
        // sign-in answer arrive before the start-up request is sent.
        AppContext.GetInstance().SimpleConnect("pilot", "secret", client => { }, error => { throw error; });
        Run(2);
        new StartupRequest().SetAnswer(new ServiceAnswer(() => { }, null)).Execute();
        Run(2);
    }

    public static GenericErrorDialogue Dialogue()
    {
        // Null when no GenericErrorDialogue has been built yet.
        return built.Find(behaviour => behaviour is GenericErrorDialogue) as GenericErrorDialogue;
    }

    sealed class Root : IUnityContextHierarchyChangedListener
    {
        public void OnMonobehaviourAdded(MonoBehaviour component)
        {
            built.Add(component);
        }

        public void OnMonobehaviourRemoved(MonoBehaviour component)
        {
            built.Remove(component);
        }
    }
}

public class ConnectionTests : SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from Servers.Start. The error
    /// window is registered as an inactive object under the name ErrorWindow, so that
    /// ErrorWindow.Init can build it through the factory.
    /// </summary>
    public ConnectionTests()
    {
        Servers.Start();
        var window = new GameObject("ErrorWindow");
        window.AddComponent<GenericErrorDialogue>();
        window.SetActive(false);
        Resources.Register("ErrorWindow", window);
        ErrorWindow.Init(AppContext.GetInstance().GetGameObjectFactory());
    }

    [Fact]
    public void ServerConnectionJoinsARoomAndCallsBackWithAPendingCall()
    {
        var calls = new List<PendingCall>();
        // Throwing in the error callback turns a failed connection into a test failure.
        ServerConnection.GetInstance().Request(calls.Add, error => { throw error; });

        Servers.Run(10);

        // Within ten frames the client signs in, is refused a random room, creates one and hands
        // over exactly one call.
        Assert.Single(calls);
        Assert.True(ServerConnection.GetInstance().GetConnection().IsInLobby());
    }

    [Fact]
    public void LobbyClientRetriesARefusedSignInAndFailsAfterItsLastAttempt()
    {
        int attempts = 0;
        int refusals = 2;
        // Each sign-in counts one attempt and is refused while the count is at most refusals. With
        // refusals at 2, attempts 1 and 2 get code 1 and attempt 3 gets 0, so the client connects
        // on its third try.
        PhotonServer.Handle(OperationCode.Authenticate, request => new OperationResponse { ReturnCode = (short)(++attempts <= refusals ? 1 : 0) });
        var calls = new List<PendingCall>();
        var errors = new List<Exception>();

        new ServerConnectionImpl(AppContext.GetInstance().GetGameObjectFactory()).RunWhenConnected(calls.Add, errors.Add);
        Servers.Run(30);
        Assert.Equal(3, attempts);
        Assert.Single(calls);
        Assert.Empty(errors);

        attempts = 0;
        // With 10 refusals, the client stops after its fourth attempt and reports one error; the
        // single call is still the one from the first client.
        refusals = 10;
        var refused = new ServerConnectionImpl(AppContext.GetInstance().GetGameObjectFactory());
        refused.RunWhenConnected(calls.Add, errors.Add);
        Servers.Run(30);
        Assert.Equal(4, attempts);
        Assert.Single(calls);
        Assert.Single(errors);
        Assert.False(refused.IsInLobby());
    }

    [Fact]
    public void LobbyClientAskedWhileItsDisconnectIsUnderWayFailsTheCallAtOnce()
    {
        var client = new ServerConnectionImpl(AppContext.GetInstance().GetGameObjectFactory());
        var errors = new List<Exception>();
        Servers.Run(10);

        // No frame runs between Shutdown and the request, so the error must be reported at once
        // while the disconnect is still under way.
        client.Shutdown();
        client.RunWhenConnected(call => { }, errors.Add);

        Assert.Single(errors);
    }

    [Fact]
    public void SessionHandsEventsToItsListenersAndAFatalErrorEventOpensTheErrorWindow()
    {
        // The shared platoon status lists the wingman as not queued; the event below names the
        // wingman under key 1 and the new queue state under key 3.
        PhotonSession.platoon = new NetworkStatus(true);
        PhotonSession.platoon.SetMemberStatus("wingman", QueueEntry.QueueEntryState.NotInQueue);
        var handler = new PlatoonStatusEventHandler();
        var received = new List<NetworkStatus>();
        handler.AddListener(received.Add);
        PhotonLobbyClient session = SessionService.GetInstance().GetSession();
        session.RegisterListener(handler);
        Servers.Run(10);

        PhotonServer.PushEvent(new EventData { Code = (byte)SocialEventCode.PlatoonMemberStatusChanged,
            Parameters = { { 1, "wingman" }, { 3, (int)QueueEntry.QueueEntryState.InQueue } } });
        Servers.Run(2);
        Assert.Single(received);
        // The listener receives a new status object, while the shared one is updated as well.
        Assert.NotSame(PhotonSession.platoon, received[0]);
        Assert.Equal(QueueEntry.QueueEntryState.InQueue, received[0].GetMembers()[0].queueState);
        Assert.Equal(QueueEntry.QueueEntryState.InQueue, PhotonSession.platoon.GetMembers()[0].queueState);

        // The test expects event code 100 to make the session leave the lobby and open the error
        // dialogue, whose OK button then asks the application to quit.
        PhotonServer.PushEvent(new EventData { Code = 100 });
        Servers.Run(3);
        Assert.False(session.IsInLobby());
        Assert.True(Servers.Dialogue().isOpen);
        Servers.Dialogue().OnOkClicked();
        Assert.True(Application.quitRequested);
        // Keeps the handler reachable until here, so garbage collection during the frames cannot
        // remove it, whatever kind of reference the session holds.
        GC.KeepAlive(handler);
    }

    /// <summary>
    /// The session's room connection against a server that keeps who is in which room.
    /// </summary>
    static List<string> RoomServer()
    {
        var rooms = new List<string>();
        Servers.Handle((byte)SessionServiceImpl.RoomOperation.JoinRoom, parameters =>
        {
            rooms.Add((string)parameters[1]);
            return new Dictionary<byte, object>();
        });
        Servers.Handle((byte)SessionServiceImpl.RoomOperation.LeaveRoom, parameters =>
        {
            rooms.Remove((string)parameters[1]);
            return new Dictionary<byte, object>();
        });
        return rooms;
    }

    [Fact]
    public void RoomJoinTaskJoinsItsRoomAndOnDisconnectLeavesAndUnregisters()
    {
        List<string> rooms = RoomServer();
        SessionService service = SessionService.GetInstance();
        // The task joins the named room through the session. The registry entry checked below must
        // exist after the join and be gone after Disconnect.
        var task = new RoomJoinTask((SessionServiceImpl)service.GetSession(), service, "hangar");
        Servers.Run(10);
        Assert.Equal(new[] { "hangar" }, rooms);
        Assert.True(ConnectionRegistry.Contains(StringLookup.Get(1840050938)));

        task.Disconnect();
        Servers.Run(2);
        Assert.Empty(rooms);
        Assert.False(ConnectionRegistry.Contains(StringLookup.Get(1840050938)));
    }

    [Fact]
    public void LocalGameSessionJoinsItsEventUnlessSinglePlayerOrABotMatch()
    {
        List<string> rooms = RoomServer();
        SessionService service = SessionService.GetInstance();
        var connection = (SessionServiceImpl)service.GetSession();

        // Only the first session should join a room, with its id 42 becoming the room name "42";
        // the single-player session and the one flagged true in the last argument join nothing.
        new LocalGameSession(connection, service, ServiceTask.ServiceTaskKind.Mothership, "Brawl", 42, false);
        new LocalGameSession(connection, service, ServiceTask.ServiceTaskKind.SinglePlayer, "Practice", 43, false);
        new LocalGameSession(connection, service, ServiceTask.ServiceTaskKind.Mothership, "Bots", 44, true);
        Servers.Run(10);

        Assert.Equal(new[] { "42" }, rooms);
    }

    [Fact]
    public void MatchmakingTrackerReportsOnlyChangesOfThePlatoonsQueueStatus()
    {
        // A container of the test's own, so the tracker gets this event bus and this notifier's
        // initialize and deinitialize calls.
        var notifier = new ContextNotifier();
        var container = new ContextContainer(notifier);
        container.BindSelf<FrameworkEventBus>();
        var events = container.Build<FrameworkEventBus>();
        var tracker = container.Build<MatchmakingStatusTracker>();
        var changes = new List<QueueStatus>();
        tracker.StateChanged += changes.Add;
        notifier.NotifyFrameworkInitialized();
        var platoon = new NetworkStatus(true);
        platoon.SetMemberStatus("leader", QueueEntry.QueueEntryState.InQueue);
        platoon.SetMemberStatus("wingman", QueueEntry.QueueEntryState.NotInQueue);

        // Read in order, the expected list pairs with these steps. Leader queued but wingman not
        // gives MembersQueued, and the identical second update adds nothing. QueueStarted gives
        // PartiallyQueued, the wingman queuing gives AllQueued, QueueStopped gives MembersQueued,
        // and an empty platoon gives None.
        tracker.OnQueueUpdated(platoon);
        tracker.OnQueueUpdated(platoon);
        events.NotifyQueueStarted();
        platoon.SetMemberStatus("wingman", QueueEntry.QueueEntryState.InQueue);
        tracker.OnQueueUpdated(platoon);
        events.NotifyQueueStopped();
        tracker.OnQueueUpdated(new NetworkStatus(true));
        // After deinitialization, only one more change, MembersQueued, is expected from the two
        // calls that follow.
        notifier.NotifyFrameworkDeinitialized();
        tracker.OnQueueUpdated(platoon);
        events.NotifyQueueStarted();

        Assert.Equal(new[] { QueueStatus.MembersQueued, QueueStatus.PartiallyQueued, QueueStatus.AllQueued,
            QueueStatus.MembersQueued, QueueStatus.None, QueueStatus.MembersQueued }, changes);
    }

    [Fact]
    public void PingMonitorReportsThePingEveryTenSecondsAndTheAverageAtShutdown()
    {
        var notifier = new ContextNotifier();
        var container = new ContextContainer(notifier);
        container.Bind<Svelto.Factories.IGameObjectFactory>().AsSingle(AppContext.GetInstance().GetGameObjectFactory());
        var monitor = container.Build<NetworkPingMonitor>();
        new UnityTicker().Add(monitor);
        notifier.NotifyFrameworkInitialized();
        var pings = new List<int>();
        monitor.AddPingListener(pings.Add);
        var systemLog = new System.IO.StringWriter();
        System.IO.TextWriter standardOutput = Console.Out;
        // PingNetwork is in seconds: 0.085 is reported as 85 ms, and later 0.115 as 115 ms.
        BoltNetwork.server = new BoltConnection { PingNetwork = 0.085f };
        // The monitor's private report time is set 11 s into the past by reflection, so the next
        // frames find more than ten seconds since the last report without real waiting.
        FieldInfo lastReport = typeof(NetworkPingMonitor).GetField("_lastReportTime", BindingFlags.Instance | BindingFlags.NonPublic);

        Servers.Run(1);
        lastReport.SetValue(monitor, DateTime.UtcNow.AddSeconds(-11));
        Servers.Run(2);
        BoltNetwork.server.PingNetwork = 0.115f;
        lastReport.SetValue(monitor, DateTime.UtcNow.AddSeconds(-11));
        Servers.Run(1);
        // Console output is captured only around deinitialization, where the average of 85 and
        // 115, 100 ms, is written. It is restored right after so that later output goes to the
        // usual console.
        Console.SetOut(systemLog);
        notifier.NotifyFrameworkDeinitialized();
        Console.SetOut(standardOutput);
        // BoltNetwork.server is static, so it is cleared for later tests.
        BoltNetwork.server = null;

        Assert.Equal(new[] { 85, 115 }, pings);
        Assert.Contains("Average ping: 100 ms", systemLog.ToString());
    }

    /// <summary>
    /// The start's server connection, then a connection manager injected as the match would.
    /// </summary>
    internal static ConnectionManager StartConnectionManager(ContextContainer container)
    {
        // The test keeps no reference to this instance.
        new ServerConnectionImpl(AppContext.GetInstance().GetGameObjectFactory());
        // Each abstraction is bound with AsSingle to the given class, and the tests then Build
        // these types from the same container, such as the PlayerIdentityProvider cast in the slot
        // test.
        container.Bind<ServiceFactoryHost>().AsSingle<SimulationServiceFactory>();
        container.Bind<CommandBuilder>().AsSingle<Svelto.IoC.CommandFactory>();
        container.Bind<ITargetLookup>().AsSingle<TargetingService>();
        container.Bind<IPlayerIdentity>().AsSingle<PlayerIdentityProvider>();
        container.Bind<InteractionBlocker>().AsSingle<TimeScaleController>();
        container.BindSelf<GameEventRegistry>();
        container.BindSelf<SceneEvents>();
        container.BindSelf<VisibilityUtility>();
        container.BindSelf<GuiController>();
        container.BindSelf<RecordService>();
        ConnectionManager manager = container.Build<ConnectionManager>();
        // Signs in to PlayerIO and runs ten frames so that the sign-in completes before the
        // manager is returned.
        AppContext.GetInstance().SimpleConnect("pilot", "secret", client => { }, error => { throw error; });
        Servers.Run(10);
        return manager;
    }

    internal static void ReportPlayer(uint playerId)
    {
        // Parameter 1 is the player id, 2 the display name ("Pilot 7" for 7), 3 the account name
        // ("pilot7"), and 4 the id modulo 2 (1 for 7).
        PhotonServer.PushEvent(new EventData { Code = (byte)SocialEventCode.SlotReady,
            Parameters = { { 1, playerId }, { 2, "Pilot " + playerId }, { 3, "pilot" + playerId }, { 4, (int)playerId % 2 } } });
    }

    [Fact]
    public void ConnectionManagerGivesReportedPlayersFreeSlotsAndReportsFreedOnes()
    {
        var freed = new List<string>();
        // Operation 21 answers every request and records the name under key 42, with
        // "disconnected" or "released" chosen by the flag under key 43.
        Servers.Handle(21, request =>
        {
            freed.Add(request[42] + ((bool)request[43] ? " disconnected" : " released"));
            return new Dictionary<byte, object>();
        });
        var container = new ContextContainer(new ContextNotifier());
        ConnectionManager manager = StartConnectionManager(container);
        ((PlayerIdentityProvider)container.Build<IPlayerIdentity>()).SetLocalPlayer(5, 0);

        // Of 100 reported players, 99 are expected to be stored, each with a distinct slot other
        // than 5, and player 100 is left without one.
        container.Build<SceneEvents>().NotifySceneReady(5);
        for (uint player = 1; player <= 100; player++)
            ReportPlayer(player);
        Servers.Run(3);
        Assert.NotNull(NetworkRequest.connection);
        Assert.Equal(99, GameDataStore.Players.Count);
        Assert.False(GameDataStore.Players.ContainsKey(100));
        var slots = new HashSet<int>();
        foreach (ConfigEntry player in GameDataStore.Players.Values)
            slots.Add(player.id);
        Assert.Equal(99, slots.Count);
        Assert.DoesNotContain(5, slots);
        Assert.Equal("Pilot 7", GameDataStore.Players[7].name);

        int firstSlot = GameDataStore.Players[1].id;
        // The disconnect of slot 5, the local player's, must free nothing. The disconnect of
        // player 1's slot and the release of player 2's slot are each reported once to the server,
        // and player 101 must reuse one of those two slots.
        container.Build<GameEventRegistry>().NotifyPlayerDisconnected(5, 0);
        container.Build<GameEventRegistry>().NotifyPlayerDisconnected(firstSlot, 0);
        manager.ReleaseSlot(GameDataStore.Players[2].id);
        ReportPlayer(101);
        Servers.Run(5);

        Assert.Equal(new[] { "pilot1 disconnected", "pilot2 released" }, freed);
        Assert.Contains(GameDataStore.Players[101].id, new[] { firstSlot, GameDataStore.Players[2].id });
    }

    [Fact]
    public void ConnectionManagerSelectsRecordsAndShowsTheErrorDialogOnALoginErrorOrADisconnect()
    {
        var container = new ContextContainer(new ContextNotifier());
        StartConnectionManager(container);

        // Key 1 of RecordSelected is the record number, read back as 12u. The LoginError event
        // must open the dialogue with a string-table message and block keyboard shortcuts.
        PhotonServer.PushEvent(new EventData { Code = (byte)SocialEventCode.RecordSelected, Parameters = { { 1, 12 } } });
        PhotonServer.PushEvent(new EventData { Code = (byte)SocialEventCode.LoginError, Parameters = { { 1, "banned" } } });
        Servers.Run(2);
        Assert.Equal(12u, container.Build<RecordService>().GetSelectedRecord());
        GenericErrorDialogue dialogue = Servers.Dialogue();
        Assert.True(dialogue.isOpen);
        Assert.Equal(StringLookup.Get(1840115678), dialogue.errorData.body);
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, container.Build<GuiController>().GetShortCutMode());
        // Pausing time first shows that the OK click sets timeScale back to 1.
        Time.timeScale = 0f;
        dialogue.OnOkClicked();
        Assert.Equal(1f, Time.timeScale);

        // After the dialogue is closed, a session disconnect must open it again with another
        // message.
        dialogue.Close();
        SessionService.GetInstance().GetSession().Disconnect();
        Servers.Run(2);
        Assert.True(dialogue.isOpen);
        Assert.Equal(StringLookup.Get(1840011809), dialogue.errorData.body);
    }

    [Fact]
    public void ConnectionManagerClosesTheSessionAndRejoinsTheWorldOnAWorldSwitch()
    {
        // Operation 21 is answered with empty parameters so that slot releases complete.
        Servers.Handle(21, request => new Dictionary<byte, object>());
        var container = new ContextContainer(new ContextNotifier());
        ConnectionManager manager = StartConnectionManager(container);
        container.Build<SceneEvents>().NotifySceneReady(1);
        ReportPlayer(2);
        ReportPlayer(4);
        Servers.Run(2);
        // The connection from before the switch, compared by reference below.
        Connection startConnection = NetworkRequest.connection;
        manager.ReleaseSlot(GameDataStore.Players[2].id);
        Servers.Run(2);

        // The switch waits for the answer to a slot request still on its way before it rejoins.
        container.Build<GameEventRegistry>().NotifyPlayerDisconnected(GameDataStore.Players[4].id, 0);
        var switching = container.Build<VisibilityUtility>().SwitchWorld(false, false);
        // The switch is stepped by hand: after its first step and one frame, it must not yet have
        // replaced the connection.
        switching.MoveNext();
        Servers.Run(1);
        Assert.Same(startConnection, NetworkRequest.connection);
        // Each further step gets one frame, so that the answers the switch waits for can arrive.
        while (switching.MoveNext())
            Servers.Run(1);
        // After the switch, the new connection must be connected, and a player reported now must
        // not be stored.
        ReportPlayer(3);
        Servers.Run(2);

        Assert.NotNull(startConnection);
        Assert.NotSame(startConnection, NetworkRequest.connection);
        Assert.True(NetworkRequest.connection.Connected);
        Assert.False(GameDataStore.Players.ContainsKey(3));
    }
}
