/*
 * Runs the telemetry parts of a battle through a Svelto context wired the way the simulation wires
 * it, a scripted game server and the events library wrapper, then checks what was sent. Each test
 * joins the server if it needs one, sets the local player, injects the part under test and raises
 * framework initialization so that part can request its data. PlayerLoop frames then let requests,
 * callbacks and tickers run. Results come either from the events the wrapper recorded or from
 * console output captured around a world switch. Dispose resets the static flags, the connection
 * and the server so that no test's state carries over into the next one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OWGameEvents;
using PlayerIOClient;
using Svelto.Context;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class TelemetryTests : SceneTest
{
    /// <summary>
    /// The notifier is kept because tests raise framework initialization on it after injecting
    /// their parts, and the container built from it passes those notifications on.
    /// </summary>
    readonly ContextNotifier _notifier = new ContextNotifier();
    readonly ContextContainer _container;
    readonly UnityTicker _ticker;

    public TelemetryTests()
    {
        _container = NewContext(_notifier);
        _ticker = new UnityTicker();
        // The triggered-event log is static, so it is cleared here; xUnit creates a new instance
        // for every test.
        OwGameEventsDllWrapper.triggeredEvents.Clear();
    }

    /// <summary>
    /// The bindings MainSimulation makes for what these parts inject.
    /// </summary>
    static ContextContainer NewContext(ContextNotifier notifier)
    {
        // Each call builds an independent container, so one test can set up a second context that
        // starts with no local player and no registered targets.
        var container = new ContextContainer(notifier);
        container.Bind<ITargetLookup>().AsSingle<TargetingService>();
        container.Bind<IPlayerIdentity>().AsSingle<PlayerIdentityProvider>();
        container.Bind<ServiceFactoryHost>().AsSingle<SimulationServiceFactory>();
        // The request factory interface resolves to the instance the host binding builds, so both
        // bindings share one SimulationServiceFactory.
        container.Bind<IServiceRequestFactory>().AsSingle(container.Build<ServiceFactoryHost>());
        container.BindSelf<VisibilityUtility>();
        container.BindSelf<BattleStateTracker>();
        container.BindSelf<BattleLeftObserver>();
        container.BindSelf<EventSubscriptionRegistry>();
        container.BindSelf<SessionTracker>();
        return container;
    }

    static string SwitchWorld(ContextContainer container)
    {
        return CaptureOutput(() =>
        {
            // SwitchWorld is an iterator; stepping it to the end runs the whole switch
            // synchronously, so its console report is written inside the capture.
            var switching = container.Build<VisibilityUtility>().SwitchWorld(false, false);
            while (switching.MoveNext())
            {
            }
        });
    }

    public override void Dispose()
    {
        // These statics outlive the test instance, and clearing them stops an open database or a
        // live connection from affecting the next test.
        OwGameEventsDllWrapper.clientRunning = false;
        OwGameEventsDllWrapper.databaseOpen = false;
        NetworkRequest.connection = null;
        PlayerIOServer.Reset();
        base.Dispose();
    }

    void StartLocalPlayer(int playerId, int teamId)
    {
        ((PlayerIdentityProvider)_container.Build<IPlayerIdentity>()).SetLocalPlayer(playerId, teamId);
    }

    static void JoinGameServer(string user)
    {
        // The authenticator accepts any connection and uses its username argument as the identity,
        // so the name passed in here becomes the player name the server knows.
        PlayerIOServer.Authenticator = (connectionId, arguments) => arguments["username"];
        AppContext.GetInstance().SimpleConnect(user, "secret",
            client => client.Multiplayer.CreateJoinRoom("battle", "Battle", true, null, null,
                connection => NetworkRequest.connection = connection, null),
            error => Assert.Fail(error.Message));
        // Two frames are stepped so the connect and room-join callbacks can run and set
        // NetworkRequest.connection before the test goes on.
        PlayerLoop.Frames(2, 0.02f);
    }

    static string CaptureOutput(Action action)
    {
        // Console.Out is restored in finally, so an action that throws does not leave later output
        // redirected.
        TextWriter original = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return output.ToString();
    }

    static string[] SentEvents()
    {
        // Each recorded event becomes its name and data joined by a space, kept in the order they
        // were triggered, ready to compare with the expected lines.
        return OwGameEventsDllWrapper.triggeredEvents.Select(e => e.Value.name + " " + e.Value.data).ToArray();
    }

    [Fact]
    public void BattleEventsGoToTheEventsLibraryOnlyWhileItsDatabaseIsOpen()
    {
        JoinGameServer("pilot");
        OwGameEventsDllWrapper.clientRunning = true;
        StartLocalPlayer(1, 0);
        var collector = _container.Inject(new GameEventCollector());
        _ticker.Add(collector);
        _notifier.NotifyFrameworkInitialized();
        var battle = _container.Build<BattleStateTracker>();

        // The database is still closed for this first load, and the expected list has no event for
        // it.
        battle.DataLoaded(1);
        OwGameEventsDllWrapper.databaseOpen = true;
        // This frame lets the ticked collector run with the database open before the next events
        // arrive.
        PlayerLoop.Frame(Frame);
        // Player 1 is the local player, so its load sends player data with the joined username;
        // player 2 sends bot data instead.
        battle.DataLoaded(1);
        battle.DataLoaded(2);
        // Arguments are player, attacker and health change. A loss on the local player is damage
        // received, and a loss it causes is damage dealt. The heal of 15 and the hit between
        // players 3 and 2 add nothing to the expected list.
        battle.PlayerHealthChanged(1, 2, -30, TargetType.Player);
        battle.PlayerHealthChanged(2, 1, -20, TargetType.Player);
        battle.PlayerHealthChanged(1, 2, 15, TargetType.Player);
        battle.PlayerHealthChanged(3, 2, -5, TargetType.Player);
        // Leaving the room sends the room_left event, whose data carries AIBase.token.
        _container.Build<BattleLeftObserver>().Dispatch();
        OwGameEventsDllWrapper.databaseOpen = false;
        PlayerLoop.Frame(Frame);
        // Once the database is closed again, this load sends nothing.
        battle.DataLoaded(2);

        Assert.Equal(new[]
        {
            "player_data_received ?event1=player_referenceid=1&player_name=pilot&",
            "bot_data_received ?bot_id=2&",
            "damage_received ?player_id=1&attacker_id=2&damage=30&",
            "damage_dealt ?player_id=2&attacker_id=1&damage=20&",
            "room_left ?sumof_other_players=" + AIBase.token + "&"
        }, SentEvents());
        Assert.All(OwGameEventsDllWrapper.triggeredEvents, e => Assert.NotEqual(IntPtr.Zero, e.Key));
    }

    [Fact]
    public void BaseEventsFollowTheServersTeamIdsWithAThrottleOnDamageChanges()
    {
        JoinGameServer("pilot");
        var teams = new Dictionary<string, int> { { "pilot", 1 }, { "rival", 0 } };
        // The server answers with the local player's team, 1, and then the rival's team, 0.
        PlayerIOServer.Handle("GetTeamIds", request => Message.Create(request.Type, teams["pilot"], teams["rival"]));
        OwGameEventsDllWrapper.clientRunning = true;
        OwGameEventsDllWrapper.databaseOpen = true;
        StartLocalPlayer(1, 1);
        var targets = _container.Build<ITargetLookup>();
        // The two bases are registered with the same team values 1 and 0 that the server returns.
        targets.RegisterTarget(TargetType.TeamBase, 10, 1);
        targets.RegisterTarget(TargetType.TeamBase, 11, 0);
        var relay = _container.Inject(new TeamEventRelay());
        _ticker.Add(relay);
        _notifier.NotifyFrameworkInitialized();
        // Two frames let the relay's team id request complete after initialization.
        PlayerLoop.Frames(2, Frame);
        var bases = _container.Build<EventSubscriptionRegistry>();

        bases.BaseSetUp(1);
        bases.BaseChanged(0, 10f);
        // Five one-second frames separate the first change from the next three, and those three
        // follow each other with no frame in between, which exercises the throttle on damage
        // changes.
        PlayerLoop.Frames(5, 1f);
        bases.BaseChanged(0, 2f);
        bases.BaseChanged(0, 3f);
        bases.BaseChanged(0, 4f);
        bases.BaseLost(1);
        _container.Build<BattleLeftObserver>().Dispatch();
        // Deinitialization comes before the last loss, so the test also covers what the relay
        // sends once the framework is torn down.
        _notifier.NotifyFrameworkDeinitialized();
        bases.BaseLost(0);

        // All four expected events carry the same data, built from looked-up strings around the
        // player state; the event names are also taken from StringLookup rather than written out.
        string data = StringLookup.Get(1840007237) + StringLookup.Get(1840007303) + PlayerStateService.GetState()
            + StringLookup.Get(1840007317);
        Assert.Equal(new[] { 1840006361, 1840006270, 1840006394, 1840006244 }
            .Select(name => StringLookup.Get(name) + " " + data).ToArray(), SentEvents());
    }

    [Fact]
    public void LoadingStageInfoIsAskedAtStartAndTheReportGoesOutOnTheWorldSwitch()
    {
        JoinGameServer("pilot");
        var stages = new List<string> { "map", "machines", "effects", "hud" };
        // The server replies with the index of "machines", which is 1, and the stage count, 4.
        PlayerIOServer.Handle("GetLoadingStageData", request => Message.Create(request.Type, stages.IndexOf("machines"), stages.Count));
        StartLocalPlayer(1, 0);
        var loader = _container.Inject(new ConfigurationLoader());
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frames(2, Frame);

        // Stage 3 is recorded first and stage 1 is recorded twice (500 then 900), so both order
        // and repeats feed the report checked below.
        loader.RecordLoadingTime(3, 400);
        loader.RecordLoadingTime(0, 1200);
        loader.RecordLoadingTime(1, 500);
        loader.RecordLoadingTime(1, 900);
        loader.RecordLoadingTime(2, 700);
        // Registering the local player's target counts as the map having loaded; without it no
        // report is written, as the last loading test shows.
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 1, 0);
        string report = SwitchWorld(_container);

        Assert.Contains("Loading progress: stage 1, 5 tens, 0 units, 10 units left", report);
        Assert.Contains("Loading stage 2: 2 stages no slower", report);
        // The expected ratio is worked out the same way in float, so its printed text matches
        // exactly.
        Assert.Contains("Loading stage 2: unfinished ratio " + (1f - 1f / 3f), report);
    }

    [Fact]
    public void ALoadingReportFromOneRecordedStageGivesAFiniteUnfinishedRatio()
    {
        JoinGameServer("pilot");
        // The stage info names stage 1 of 4, and only that one stage gets a recording.
        PlayerIOServer.Handle("GetLoadingStageData", request => Message.Create(request.Type, 1, 4));
        StartLocalPlayer(1, 0);
        var loader = _container.Inject(new ConfigurationLoader());
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frames(2, Frame);

        loader.RecordLoadingTime(1, 500);
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 1, 0);

        // With a single recorded stage the ratio still prints as a finite 1, directly followed by
        // the line end.
        Assert.Contains("Loading stage 2: unfinished ratio 1" + Environment.NewLine, SwitchWorld(_container));
    }

    [Fact]
    public void NoLoadingReportGoesOutBeforeTheMapHasLoadedOrWithoutTheStageInfo()
    {
        // No game server: the stage info request fails, though the map loads.
        StartLocalPlayer(1, 0);
        // In this context the map has loaded, but no server answers the stage request.
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 1, 0);
        var failed = _container.Inject(new ConfigurationLoader());
        // Initialization is captured because the failed stage request writes its message to the
        // console at that point.
        string failure = CaptureOutput(_notifier.NotifyFrameworkInitialized);
        failed.RecordLoadingTime(0, 1000);
        failed.RecordLoadingTime(1, 500);
        string failedReport = SwitchWorld(_container);

        // The stage info arrives, but the local player never enters the map.
        JoinGameServer("pilot");
        PlayerIOServer.Handle("GetLoadingStageData", request => Message.Create(request.Type, 0, 2));
        // A fresh context is built so the second loader has neither the local player nor the
        // registered target from the first one.
        var notifier = new ContextNotifier();
        var container = NewContext(notifier);
        var loader = container.Inject(new ConfigurationLoader());
        notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frames(2, Frame);
        loader.RecordLoadingTime(0, 1000);
        loader.RecordLoadingTime(1, 500);
        string unloadedReport = SwitchWorld(container);

        Assert.Contains("Failed to Fetch Loading Stage Data", failure);
        Assert.DoesNotContain("Loading", failedReport);
        Assert.DoesNotContain("Loading", unloadedReport);
    }

    [Fact]
    public void TheFirstMovementInputIsReportedOncePerProcess()
    {
        var input = new InputCharacterData();
        string output = CaptureOutput(() =>
        {
            var listener = new FirstInputListener();
            // No vertical input is set yet, so this first call reports nothing.
            listener.HandleCharacterInput(input);
            input.data[(int)CharacterInputAxis.VERTICAL] = 1f;
            listener.HandleCharacterInput(input);
            // Neither the reset nor a brand-new listener produces a second report, so the
            // once-only state lasts longer than any single listener.
            listener.ResetState();
            listener.HandleCharacterInput(input);
            new FirstInputListener().HandleCharacterInput(input);
        });

        // The output is split on newlines, and exactly one line may mention the first move.
        Assert.Single(output.Split('\n'), line => line.Contains("First move after"));
    }

    [Fact]
    public void WithNoSessionRunningTheForceQuitFileMakesTheGameQuitAfterItsWait()
    {
        string workingDirectory = Directory.GetCurrentDirectory();
        // The force-quit file is written by relative path, so the test runs in a temporary current
        // directory.
        string temporary = Directory.CreateTempSubdirectory().FullName;
        Directory.SetCurrentDirectory(temporary);
        try
        {
            var watcher = _container.Inject(new ForceQuitWatcher());
            _ticker.Add(watcher);
            var sessions = _container.Build<SessionTracker>();
            var session = new object();

            // Sixty one-second frames without the file do not quit.
            PlayerLoop.Frames(60, 1f);
            bool quitWithoutFile = Application.quitRequested;
            File.WriteAllText("FORCE_QUIT_FILE_PATH", "");
            // The session is added together with the file and holds off quitting for another sixty
            // seconds.
            sessions.Add(session);
            PlayerLoop.Frames(60, 1f);
            bool quitInSession = Application.quitRequested;
            sessions.Remove(session);
            // Fifty-nine seconds after the session ends is still short of the wait; the sixtieth
            // frame then triggers the quit.
            PlayerLoop.Frames(59, 1f);
            bool quitBeforeWait = Application.quitRequested;
            PlayerLoop.Frame(1f);

            Assert.False(quitWithoutFile);
            Assert.False(quitInSession);
            Assert.False(quitBeforeWait);
            Assert.True(Application.quitRequested);
        }
        finally
        {
            // The old directory is restored first, so the process is no longer inside the
            // temporary directory when it is deleted.
            Directory.SetCurrentDirectory(workingDirectory);
            Directory.Delete(temporary, true);
        }
    }
}
