/*
 * Drives the server request classes against test handlers and checks what each one answers and
 * what it leaves in GameDataStore. Each test registers a handler on Servers, keyed by a number, or
 * on PlayerIOServer, keyed by a message type. It then connects with ConnectToServer or
 * Servers.JoinWorld, executes a request with a ServiceAnswer callback, and pumps Servers.Run so
 * the reply is delivered before the asserts. Cache tests count handler hits in _calls and send a
 * second request without pumping, so any second answer must come from the cache. The constructor
 * resets the shared static caches before every test so cached data never carries over.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using PlayerIOClient;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC.Extensions.Context;
using Svelto.Tasks;
using UnityEngine;
using Xunit;

public class ServerRequestTests : SceneTest
{
    /// <summary>
    /// Counts handler invocations. xUnit builds a fresh instance per test, so this starts at zero
    /// in every test.
    /// </summary>
    int _calls;

    /// <summary>
    /// Runs before every test. Without nulling these statics, a cache filled by an earlier test
    /// would answer the first request, and the _calls == 1 asserts would see 0.
    /// </summary>
    public ServerRequestTests()
    {
        Servers.Start();
        GameDataStore.currencies = null;
        GameDataStore.primaryValues = null;
        GameDataStore.itemAmounts = null;
        // Cleared rather than nulled, so the list instance survives and the wallet test can
        // compare its contents.
        GameDataStore.itemIds.Clear();
        GameDataStore.weaponStats = null;
        GameDataStore.levelUpData = null;
        GameDataStore.shieldLifetime = null;
        GameDataStore.matchState = null;
        GameDataStore.TEMP_CACHED_RESPONSE_ANSWER = null;
        // Only each slot's map is dropped; the slots stay, and the colour map test reads slot 2
        // afterwards.
        foreach (GameDataStore.ColorMapSlot slot in GameDataStore.colorMaps)
            slot.colorMap = null;
    }

    /// <summary>
    /// The server connection the start makes; Photon requests go through it.
    /// </summary>
    static void ConnectToServer()
    {
        // The new object is not kept; the tests depend only on what constructing it sets up.
        new ServerConnectionImpl(AppContext.GetInstance().GetGameObjectFactory());
    }

    /// <summary>
    /// Minimal CompletableTask used by the completion test. Its message carries 20, which the Ping
    /// handler turns into 21.
    /// </summary>
    sealed class PingTask : CompletableTask
    {
        public PingTask() : base("Ping", "Ping")
        {
        }

        protected override Message CreateMessage()
        {
            return Message.Create("Ping", 20);
        }
    }

    [Fact]
    public void ReasonBehavioursGiveBackTheCodeTheyHold()
    {
        // Both reason types are built the same way; each must give back, through its own getter,
        // the short code stored in it.
        var social = new OperationRequest("header", "body", 0);
        social.SetStoredValue((short)SocialReasonCode.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST);
        var chat = new ChatReasonInfo("header", "body", 0);
        chat.SetStoredValue((short)ChatReasonCode.STR_CHAT_REASON_FLOOD);

        Assert.Equal(SocialReasonCode.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST, social.ResolveResult());
        Assert.Equal(ChatReasonCode.STR_CHAT_REASON_FLOOD, chat.GetReasonCode());
    }

    [Fact]
    public void BalanceRequestKeepsTheCurrenciesAndMergesTheItemAmounts()
    {
        // The cast shows the item counts arrive keyed by string. With input {255:2, 65536:5},
        // counted becomes {"255":3, "65536":6}, soft is 2*10 + 5*10 = 70 and the count is 2, so
        // the currencies come back as {70, 2}.
        Servers.Handle(64, request =>
        {
            var counted = new Dictionary<string, int>();
            long soft = 0;
            foreach (KeyValuePair<string, int> item in (Dictionary<string, int>)request[72])
            {
                counted[item.Key] = item.Value + 1;
                soft += item.Value * 10;
            }
            return new Dictionary<byte, object> { { 73, counted }, { 74, soft }, { 75, (long)counted.Count } };
        });
        ConnectToServer();
        // A pre-existing entry not in the reply; the last assert shows merging keeps it beside the
        // new counts.
        GameDataStore.itemAmounts = new Dictionary<uint, uint> { { 9u, 4u } };
        BalanceResponse balance = null;

        var request = new BalanceRequest();
        // 0x10000 checks that an item id above 16 bits survives the string round trip.
        request.Inject(new Dictionary<uint, uint> { { 255u, 2u }, { 0x10000u, 5u } });
        request.SetAnswer(new ServiceAnswer<BalanceResponse>(answer => balance = answer)).Execute();
        Servers.Run(12);

        Assert.Equal(new uint[] { 70, 2 }, balance.currencies);
        Assert.Equal(new uint[] { 70, 2 }, GameDataStore.currencies);
        Assert.Equal(new Dictionary<uint, uint> { { 255u, 3u }, { 0x10000u, 6u } }, balance.items);
        Assert.Equal(new Dictionary<uint, uint> { { 9u, 4u }, { 255u, 3u }, { 0x10000u, 6u } }, GameDataStore.itemAmounts);
    }

    [Fact]
    public void WalletRequestKeepsTheCurrenciesAndTheItemsOfItsRequestId()
    {
        // For id 7 the reply is 700, 7, 8, 9, 2, 70, 1, 71, 2. The asserts read this as currencies
        // {700, 7}, primary value 8, secondary value 9, then an item count of 2 followed by the
        // pairs (70,1) and (71,2).
        PlayerIOServer.Handle(StringLookup.Get(1839992945), message =>
        {
            uint id = message.GetUInt(0);
            return Message.Create(message.Type, id * 100, id, id + 1, id + 2, 2u, id * 10, 1u, id * 10 + 1, 2u);
        });
        Servers.JoinWorld();
        WalletData wallet = null;

        var request = new GetBalanceRequest();
        // Becomes the uint the handler reads at index 0.
        request.Inject(7u);
        request.SetAnswer(new ServiceAnswer<WalletData>(answer => wallet = answer)).Execute();
        Servers.Run(2);

        Assert.Equal(new uint[] { 700, 7 }, GameDataStore.currencies);
        Assert.Equal(new uint[] { 8 }, GameDataStore.primaryValues);
        Assert.Equal(9u, wallet.secondaryValue);
        Assert.Equal(new Dictionary<uint, uint> { { 70u, 1u }, { 71u, 2u } }, wallet.items);
        Assert.Equal(new List<uint> { 70u, 71u }, GameDataStore.itemIds);
    }

    [Fact]
    public void ShieldStatsAreFetchedOnceThenAnsweredFromTheCache()
    {
        PlayerIOServer.Handle("GetStatDataForCategoryAsync", message =>
        {
            _calls++;
            // A count of 2, then four values per shield: the lifetime, a uint, the effect name and
            // the id. The asserts check the lifetimes, effects and ids.
            return Message.Create(message.Type, 2, 4.5f, 10u, "bubble", 301u, 6f, 12u, "dome", 302u);
        });
        Servers.JoinWorld();
        var answers = new List<ShieldStatsAnswer>();

        new FetchShieldStatsRequest().SetAnswer(new ServiceAnswer<ShieldStatsAnswer>(answers.Add)).Execute();
        Servers.Run(2);
        // Executed without pumping. isDone is already true and answers[1] is filled, so the cached
        // answer is delivered during Execute.
        var cached = new FetchShieldStatsRequest();
        cached.SetAnswer(new ServiceAnswer<ShieldStatsAnswer>(answers.Add)).Execute();

        Assert.Equal(1, _calls);
        Assert.True(cached.isDone);
        Assert.Equal(new List<float> { 4.5f, 6f }, answers[1].lifetimes);
        Assert.Equal(new List<string> { "bubble", "dome" }, answers[1].effects);
        Assert.Equal(new List<uint> { 301u, 302u }, answers[0].ids);
    }

    [Fact]
    public void ANetworkEventReachesTheGameServerAsARaisedEventWithItsData()
    {
        Dictionary<byte, object> raised = null;
        // Captures the raw event. Key 244 must hold the event code, and key 245 the packet's four
        // fields as bytes in constructor order.
        Servers.Handle(253, request =>
        {
            raised = request;
            return new Dictionary<byte, object>();
        });
        ConnectToServer();

        new PhotonNetworkEventSender().SendTypedCommand(NetworkEvents.NetworkEvent.LockOn, new LockOnPacket(1, 7, 3, ItemCategory.RocketLauncher));
        Servers.Run(12);

        Assert.Equal((byte)NetworkEvents.NetworkEvent.LockOn, raised[244]);
        Assert.Equal(new byte[] { 1, 7, 3, (byte)ItemCategory.RocketLauncher }, raised[245]);
    }

    [Fact]
    public void RankingStatsAreFetchedOnceThenAnsweredWithCopiesFromTheCache()
    {
        Servers.Handle(56, request =>
        {
            _calls++;
            // The numbers are deliberately mixed types: SubscoreRank holds an int 1 and a double
            // 2.5, and the answer must expose both as floats.
            return new Dictionary<byte, object> { { 65, new Hashtable
            {
                { "PopulationSize", 1000 }, { "MatchType", 2 }, { "RelativeElo", 1.25f },
                { "SubscoreRank", new object[] { 1, 2.5 } }, { "SubscoreRatio", new object[] { 0.5f } }
            } } };
        });
        ConnectToServer();
        var answers = new List<CheatReportAnswer>();

        new LoadPlayerStatsRequest().SetAnswer(new ServiceAnswer<CheatReportAnswer>(answers.Add)).Execute();
        Servers.Run(12);
        // No Run follows, yet two answers exist and NotSame holds, so the cache hands out a fresh
        // copy each time.
        new LoadPlayerStatsRequest().SetAnswer(new ServiceAnswer<CheatReportAnswer>(answers.Add)).Execute();

        Assert.Equal(1, _calls);
        Assert.Equal(2, answers.Count);
        Assert.NotSame(answers[0], answers[1]);
        Assert.Equal(new[] { 1f, 2.5f }, answers[1].SubscoreRank);
        Assert.Equal(1000, answers[1].PopulationSize);
        Assert.Equal(1.25f, answers[1].RelativeElo);
    }

    [Fact]
    public void WeaponStatsAreFetchedOnceThroughTheMatchFactoryThenAnsweredFromTheCache()
    {
        // Per weapon id the four values are id, id/10, id*2 and 3. The asserts read id 40's id/10
        // = 4 as cooldownBetweenShots and id 12's id*2 = 24 as manaCost. shieldLifetime is never
        // sent and stays 0.
        Servers.Handle(47, request =>
        {
            _calls++;
            var items = new Dictionary<string, Hashtable>();
            foreach (int item in new[] { 12, 40 })
                items[item.ToString()] = new Hashtable
                {
                    { StringLookup.Get(1839995768), item }, { StringLookup.Get(1839995794), item / 10f },
                    { StringLookup.Get(1839995827), item * 2f }, { StringLookup.Get(1839994885), 3f }
                };
            return new Dictionary<byte, object> { { 1, items } };
        });
        ConnectToServer();
        // Requests are created through the factory rather than with new; the cache still applies
        // across the two instances.
        var factory = new SimulationServiceFactory();
        var answers = new List<Dictionary<int, WeaponStatsData>>();

        factory.Create<WeaponStatsRequest>().SetAnswer(new ServiceAnswer<Dictionary<int, WeaponStatsData>>(answers.Add)).Execute();
        Servers.Run(12);
        factory.Create<WeaponStatsRequest>().SetAnswer(new ServiceAnswer<Dictionary<int, WeaponStatsData>>(answers.Add)).Execute();

        Assert.Equal(1, _calls);
        // Unlike the ranking, level-up and match state caches, this cache returns the very same
        // dictionary instance.
        Assert.Same(answers[0], answers[1]);
        Assert.Equal(4f, answers[1][40].cooldownBetweenShots);
        Assert.Equal(24f, answers[1][12].manaCost);
        Assert.Equal(3f, answers[1][12].toVisibleDuration);
        Assert.Equal(0f, answers[1][12].shieldLifetime);
    }

    [Fact]
    public void LevelUpTableIsSortedByLevelAndCachedUntilCleared()
    {
        Servers.Handle(3, request =>
        {
            _calls++;
            var levels = new Dictionary<string, Hashtable>();
            // Levels are sent out of order as 10, 9, 1 with bonus level*100. The answer is sorted
            // to 1, 9, 10, so index 1 is level 9 with bonus 900.
            foreach (uint level in new uint[] { 10, 9, 1 })
                levels[level.ToString()] = new Hashtable { { StringLookup.Get(1839997183), level }, { StringLookup.Get(1839997205), level * 100 } };
            return new Dictionary<byte, object> { { 1, levels } };
        });
        ConnectToServer();
        var answers = new List<List<LevelUpData>>();

        new LevelUpRequest().SetAnswer(new ServiceAnswer<List<LevelUpData>>(answers.Add)).Execute();
        Servers.Run(12);
        var cached = new LevelUpRequest();
        cached.SetAnswer(new ServiceAnswer<List<LevelUpData>>(answers.Add)).Execute();
        Assert.Equal(1, _calls);
        Assert.NotSame(answers[0], answers[1]);
        Assert.Equal(new uint[] { 1, 9, 10 }, answers[1].ConvertAll(row => row.levelFrom));
        Assert.Equal(900u, answers[1][1].bonusCallingPoints);

        // Called on the cached instance, yet the next brand-new request reaches the server again,
        // so the level-up cache is shared across requests.
        cached.ClearLevelUps();
        new LevelUpRequest().SetAnswer(new ServiceAnswer<List<LevelUpData>>(answers.Add)).Execute();
        Servers.Run(3);
        Assert.Equal(2, _calls);
        Assert.Equal(3, answers.Count);
    }

    [Fact]
    public void ColourMapIsCachedPerSlotForTheCurrentCloudOnly()
    {
        Servers.Handle(33, request =>
        {
            _calls++;
            // Replies with two bytes: the value at key 31 and the length of the string at key 30.
            // For slot 2 that gives {2, 2} for "eu" and {2, 4} for "asia".
            return new Dictionary<byte, object> { { 33, new byte[] { (byte)(int)request[31], (byte)((string)request[30]).Length } } };
        });
        ConnectToServer();
        // The region chosen here decides what gets cached. The second "eu" request is served from
        // slot 2, while "asia" reaches the server and does not overwrite the slot.
        AppSettingsCache.Region = "eu";
        var maps = new List<byte[]>();

        var request = new ColorMapRequest();
        request.Inject(new ColorMapParams("eu", 2u));
        request.SetAnswer(new ServiceAnswer<byte[]>(maps.Add)).Execute();
        Servers.Run(12);
        request = new ColorMapRequest();
        request.Inject(new ColorMapParams("eu", 2u));
        request.SetAnswer(new ServiceAnswer<byte[]>(maps.Add)).Execute();
        request = new ColorMapRequest();
        request.Inject(new ColorMapParams("asia", 2u));
        request.SetAnswer(new ServiceAnswer<byte[]>(maps.Add)).Execute();
        Servers.Run(3);

        Assert.Equal(2, _calls);
        Assert.Equal(new byte[] { 2, 2 }, maps[1]);
        Assert.Equal(new byte[] { 2, 4 }, maps[2]);
        Assert.Equal(new byte[] { 2, 2 }, GameDataStore.colorMaps[2].colorMap);
    }

    [Fact]
    public void MatchStateIsFetchedOnceThenAnsweredWithCopiesFromTheCache()
    {
        PlayerIOServer.Handle(WorldServiceConstants.PLAYER_KILLED_METHOD, message =>
        {
            _calls++;
            // A count of 2; then a list of 3 (10, 20, 30); then a list of 1 (40); then the server
            // time 12.5. The asserts find the lists under keys 1u and 2u, in the order they were
            // sent.
            return Message.Create(message.Type, 2, 3, 10u, 20u, 30u, 1, 40u, 12.5f);
        });
        Servers.JoinWorld();
        var states = new List<MatchState>();

        new MatchStateRequest().SetAnswer(new ServiceAnswer<MatchState>(states.Add)).Execute();
        Servers.Run(2);
        new MatchStateRequest().SetAnswer(new ServiceAnswer<MatchState>(states.Add)).Execute();

        Assert.Equal(1, _calls);
        Assert.NotSame(states[0], states[1]);
        Assert.Equal(new List<uint> { 10u, 20u, 30u }, states[1].pieceTimeMap[1u]);
        Assert.Equal(new List<uint> { 40u }, states[1].pieceTimeMap[2u]);
        Assert.Equal(12.5f, states[1].serverTime);
    }

    [Fact]
    public void RenameUpdatesTheStoredNameAndARefusedRenameFails()
    {
        Servers.Handle(46, request =>
        {
            // Any name shorter than three characters throws, so "X" is refused while "Ace"
            // succeeds.
            if (((string)request[42]).Length < 3)
                throw new ArgumentException("Name too short");
            return new Dictionary<byte, object> { { 45, request[45] } };
        });
        ConnectToServer();
        // Seeds player 7 so a successful rename has a stored name to replace.
        GameDataStore.Players[7u] = new ConfigEntry { name = "Rookie" };
        var names = new List<string>();
        var failures = new List<ServiceBehaviour>();

        var rename = new SetPlayerNameRequest();
        rename.Inject(new PlayerNameData(7u, "Ace"));
        rename.SetAnswer(new ServiceAnswer<string>(names.Add, failures.Add)).Execute();
        var refused = new SetPlayerNameRequest();
        refused.Inject(new PlayerNameData(7u, "X"));
        refused.SetAnswer(new ServiceAnswer<string>(names.Add, failures.Add)).Execute();
        Servers.Run(12);

        Assert.Equal(new[] { "Ace" }, names);
        Assert.Equal("Ace", GameDataStore.Players[7u].name);
        // The failure callback receives the refused request itself, and its exceptionThrown
        // carries the handler's message unchanged.
        Assert.Same(refused, Assert.Single(failures));
        Assert.Equal("Name too short", refused.exceptionThrown.Message);
    }

    [Fact]
    public void ProfileMessageAnswersTheServersLoginResult()
    {
        // Succeeds only for the exact profile string; the greeting echoes it either way.
        PlayerIOServer.Handle(StringLookup.Get(1839993810), message =>
            Message.Create(message.Type, message.GetString(0) == "pilot-profile", "Welcome " + message.GetString(0)));
        Servers.JoinWorld();
        LoginResult result = null;

        var request = new PlayerProfileRequest();
        request.Inject("pilot-profile");
        request.SetAnswer(new ServiceAnswer<LoginResult>(answer => result = answer)).Execute();
        Servers.Run(2);

        Assert.True(result.IsSuccess());
        Assert.Equal("Welcome pilot-profile", result.GetMessage());
    }

    [Fact]
    public void RematchmakingDropsTheSessionConnectionWhenAnswered()
    {
        Servers.Handle(20, request => new Dictionary<byte, object>());
        ConnectToServer();
        // Captured before the request so the last assert can show a new session replaced it.
        PhotonLobbyClient session = SessionService.GetInstance().GetSession();
        bool answered = false;

        // The check runs inside the callback, so the connection must already be null when the
        // answer is delivered. No failure callback is given.
        new PhotonServiceRequest().SetAnswer(new ServiceAnswer(() => answered = PhotonSession.connection == null, null)).Execute();
        Servers.Run(12);

        Assert.True(answered);
        Assert.NotSame(session, SessionService.GetInstance().GetSession());
    }

    [Fact]
    public void CompletableTaskMarksItselfDoneAndCallsItsListenersOnTheReply()
    {
        PlayerIOServer.Handle("Ping", message => Message.Create(message.Type, message.GetInt(0) + 1));
        Servers.JoinWorld();
        var completions = new List<bool>();

        var task = new PingTask();
        task.OnComplete(completions.Add);
        task.Execute();
        // Still false right after Execute: the reply only arrives once the servers are pumped.
        Assert.False(task.isDone);
        Servers.Run(2);

        Assert.True(task.isDone);
        Assert.Equal(1f, task.progress);
        // A listener added before Execute is called exactly once, with true.
        Assert.Equal(new[] { true }, completions);
    }

    [Fact]
    public void CommandsHandTheirDataOn()
    {
        PlayerIOServer.Handle("Repair", message => Message.Create(message.Type, message.GetInt(0) * 2));
        // Returns no reply, so this request can only end through its 0.1 timeout.
        PlayerIOServer.Handle("Silent", message => null);
        Servers.JoinWorld();
        var container = new ContextContainer(new ContextNotifier());
        // Commands get built through the container, which is how ScreenSwitchCommand below finds
        // the IScreenManager bound to screens.
        container.Bind<CommandBuilder>().AsSingle<Svelto.IoC.CommandFactory>();
        var screens = new GuiController();
        var widget = new GameObject("pause").AddComponent<PauseMenuWidgetSimulation>();
        // An empty menu array, so the pause widget has nothing to toggle.
        widget.menus = new GameObject[0];
        var pause = new PauseMenuController { InteractionBlocker = new TimeScaleController() };
        pause.SetWidget(widget);
        screens.Add(pause);
        container.Bind<IScreenManager>().AsSingle(screens);
        CommandBuilder commands = container.Build<CommandBuilder>();
        var replies = new List<int>();
        var failures = new List<Exception>();

        commands.Build<ServerRequestCommand>().Inject(new ServerRequestData { Service = "Garage", Method = "Repair",
            Parameters = new object[] { 21 }, OnSuccess = reply => replies.Add(reply.GetInt(0)), OnFailure = failures.Add, Timeout = 0.1f }).Execute();
        commands.Build<ServerRequestCommand>().Inject(new ServerRequestData { Service = "Garage", Method = "Silent",
            Parameters = new object[0], OnSuccess = reply => replies.Add(-1), OnFailure = failures.Add, Timeout = 0.1f }).Execute();
        commands.Build<PlayAudioEventCommand>().Inject("UI_Confirm").Execute();
        // Pumping must cover both the Repair reply and the Silent timeout before the asserts run.
        Servers.Run(10);
        // Runs after pumping. The active screen is asserted straight away, so the switch takes
        // effect during Execute.
        commands.Build<ScreenSwitchCommand>().Inject(new ScreenRequest(GuiScreens.PauseMenu, GuiInputType.Show)).Execute();

        Assert.Equal(new[] { 42 }, replies);
        Assert.IsType<TimeoutException>(Assert.Single(failures));
        Assert.Equal(GuiScreens.PauseMenu, screens.GetActiveScreen());
        // The audio command's event name must show up as the first event posted to Fabric's event
        // manager.
        Assert.Equal("UI_Confirm", Fabric.EventManager.Instance.postedEvents[0].name);
    }
}
