/*
 * Tests screens and dialogs of the game GUI. ScreenScene builds a container with the GuiController
 * in a legacy engines root, and Add injects each screen before handing it to that root, so GUI
 * input reaches it. ServePhoton routes service requests synchronously to per-operation handlers,
 * so replies arrive within the call that sends them. Dispose switches the world back to offline so
 * a test that made it networked doesn't affect the next.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Mothership;
using NetworkEvents;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    public override void Dispose()
    {
        // Runs before the base disposal so the world switch happens while the scene still exists.
        SwitchWorld(false);
        base.Dispose();
    }
    [Fact]
    public void VictoryLabelSetterWritesTheTextIntoItsInspectorLabel()
    {
        var label = new GameObject("label").AddComponent<UILabel>();
        var setter = new GameObject("victory").AddComponent<VictoryLabelSetter>();
        // The label field is private, so it is set through reflection.
        typeof(VictoryLabelSetter).GetField("victoryLabel", System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic).SetValue(setter, label);

        setter.SetVictoryLabel("Team A wins");

        Assert.Equal("Team A wins", label.text);
    }

    [Fact]
    public void ConfirmDialogsShowTheirCostAndHide()
    {
        var gc = new GameObject("gc").AddComponent<ConfirmGcTransactionDialog>();
        gc.GCCost = new GameObject("gcCost").AddComponent<UILabel>();
        var rp = new GameObject("rp").AddComponent<ConfirmRpTransactionDialog>();
        rp.RPCost = new GameObject("rpCost").AddComponent<UILabel>();
        gc.gameObject.SetActive(false);
        rp.gameObject.SetActive(false);

        // Both dialogs start inactive; Show activates each one and writes its cost as plain
        // decimal text.
        gc.Show(250u);
        rp.Show(1200u);
        Assert.True(gc.gameObject.activeSelf);
        Assert.Equal("250", gc.GCCost.text);
        Assert.True(rp.gameObject.activeSelf);
        Assert.Equal("1200", rp.RPCost.text);

        gc.Hide();
        rp.Hide();
        Assert.False(gc.gameObject.activeSelf);
        Assert.False(rp.gameObject.activeSelf);
    }

    [Fact]
    public void HidingAnotherScreenByIdLeavesTheActiveOneOpenAndShowingOneClosesIt()
    {
        var scene = new ScreenScene();
        var widget = PauseWidget();
        scene.Add(new PauseMenuController()).SetWidget(widget);
        var dialog = ErrorDialogue();
        scene.Add(new ErrorDialogScreen()).SetDialogue(dialog);

        // Hiding the Info screen, which isn't open, leaves the pause menu open with only Esc
        // shortcuts.
        scene.gui.HandleGuiInput(GuiScreens.PauseMenu, GuiInputType.Show);
        scene.gui.HandleGuiInput(GuiScreens.Info, GuiInputType.Hide);
        Assert.True(widget.IsActive());
        Assert.Equal(ShortCutMode.OnlyEsc, scene.gui.GetShortCutMode());

        // The error screen has no error yet: it fails to open, and the pause menu it replaced is gone.
        scene.gui.HandleGuiInput(GuiScreens.Info, GuiInputType.Toggle);
        Assert.False(widget.IsActive());
        Assert.False(dialog.isOpen);
        Assert.Equal(GuiScreens.None, scene.gui.GetActiveScreen());
    }

    [Fact]
    public void PauseMenuBlocksOfflineTimeUntilResumedAndNeverPausesANetworkedGame()
    {
        var scene = new ScreenScene();
        var widget = PauseWidget();
        var pause = scene.Add(new PauseMenuController());
        pause.SetWidget(widget);

        scene.gui.HandleGuiInput(GuiScreens.PauseMenu, GuiInputType.Show);
        // Offline, the pause menu sets the time scale to 1e-05. Confirm restores 1, closes the
        // menu and leaves no active screen with keyboard shortcuts off.
        Assert.Equal(1e-05f, Time.timeScale);
        pause.Clicked(ButtonType.Confirm);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(widget.IsActive());
        Assert.Equal(GuiScreens.None, scene.gui.GetActiveScreen());
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, scene.gui.GetShortCutMode());

        // In a networked world the menu opens but the time scale stays at 1.
        SwitchWorld(true);
        scene.gui.HandleGuiInput(GuiScreens.PauseMenu, GuiInputType.Show);
        Assert.True(widget.IsActive());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseMenuTeleportRunsOnlyWhenTheCooldownAllows()
    {
        var scene = new ScreenScene();
        var widget = PauseWidget();
        var pause = scene.Add(new PauseMenuController());
        pause.SetWidget(widget);

        scene.gui.HandleGuiInput(GuiScreens.PauseMenu, GuiInputType.Show);
        // The teleport button sends one request and closes the menu. Pressing it again at once
        // sends nothing; after 130 frames (2.6 s) a press sends a second request.
        pause.Clicked(ButtonType.Teleport);
        Assert.Equal(new[] { NetworkEvent.RequestTeleport }, scene.network.events);
        Assert.False(widget.IsActive());

        scene.gui.HandleGuiInput(GuiScreens.PauseMenu, GuiInputType.Show);
        pause.Clicked(ButtonType.Teleport);
        Assert.Single(scene.network.events);

        PlayerLoop.Frames(130, Frame);
        pause.Clicked(ButtonType.Teleport);
        Assert.Equal(2, scene.network.events.Count);
    }

    [Fact]
    public void ErrorDialogOpensOnlyWithAnErrorAndShowsIt()
    {
        var scene = new ScreenScene();
        var dialog = ErrorDialogue();
        var screen = scene.Add(new ErrorDialogScreen());
        screen.SetDialogue(dialog);

        // With no error set, Show leaves the dialog closed and no screen active.
        scene.gui.HandleGuiInput(GuiScreens.Info, GuiInputType.Show);
        Assert.False(dialog.isOpen);
        Assert.Equal(GuiScreens.None, scene.gui.GetActiveScreen());

        // ShowError opens the dialog with the body text and makes Info the active screen with
        // keyboard input off.
        screen.ShowError(new GenericErrorData("Lost connection", "The server closed the game", "Quit", null));
        Assert.True(dialog.isOpen);
        Assert.Equal("The server closed the game", dialog.bodyLabel.text);
        Assert.Equal(GuiScreens.Info, scene.gui.GetActiveScreen());
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, scene.gui.GetShortCutMode());
    }

    [Fact]
    public void AntiCheatNoticesShowOneAtATimeThenTheQueueAnswersFalse()
    {
        var notices = new List<string> { "Speed hack detected", "Memory edit detected" };
        // Operation 91 answers with the notices under key 1, in list order.
        ServePhoton(91, request => new Dictionary<byte, object> { { 1, notices.ToArray() } });
        var scene = new ScreenScene();
        scene.container.BindSelf<ErrorDialogScreen>();
        var dialog = ErrorDialogue();
        scene.Add(scene.container.Build<ErrorDialogScreen>()).SetDialogue(dialog);
        var queue = scene.container.Build<PendingReportQueue>();

        // Processing while a notice is open answers true and keeps the same text. OK moves on to
        // the next notice, and after the last one it answers false.
        Assert.True(queue.TryProcessNext());
        Assert.Equal("Speed hack detected", dialog.bodyLabel.text);
        Assert.True(queue.TryProcessNext());
        Assert.Equal("Speed hack detected", dialog.bodyLabel.text);

        dialog.OnOkClicked();
        Assert.True(queue.TryProcessNext());
        Assert.Equal("Memory edit detected", dialog.bodyLabel.text);
        dialog.OnOkClicked();
        Assert.False(queue.TryProcessNext());
    }

    [Fact]
    public void AntiCheatQueueHasNothingToShowWhenItsConfigFails()
    {
        // When the config request throws, the queue has nothing to show and answers false.
        ServePhoton(91, request => { throw new InvalidOperationException("no detection config"); });
        var scene = new ScreenScene();
        var queue = scene.container.Build<PendingReportQueue>();

        Assert.False(queue.TryProcessNext());
    }

    [Fact]
    public void BadgeScreenLoadsItsSlotAtStartRefreshesALockedOneAndAnimatesOut()
    {
        var server = new ItemSlotState(true, 2, true);
        // Operation 90 answers with enabled, slot 2 and locked under keys 1 to 3.
        ServePhoton(90, request => new Dictionary<byte, object> { { 1, server.IsEnabled }, { 2, server.Slot }, { 3, server.IsLocked } });
        var scene = new ScreenScene();
        // The inventory key "00000005" comes back as a count of 12 for cube type 5.
        ServeInventory(new Dictionary<string, int> { { "00000005", 12 } });
        scene.container.Bind<IBadgeState>().AsSingle<BadgeState>();
        scene.container.Bind<IUnlockedItemsData>().AsSingle<UnlockedItemsData>();
        scene.container.Bind<ICubeService>().AsSingle<CubeService>();
        var badge = scene.Add(new BadgeUnlockScreenController());
        var view = new GameObject("badge").AddComponent<LeagueRewardBadgeUnlockScreen>();
        view.slotBadges = new[] { new GameObject("bronze"), new GameObject("silver"), new GameObject("gold") };
        view.gameObject.SetActive(false);
        badge.SetBadgeScreen(view);

        // Initialisation loads the badge state and the inventory, so the controller is ready
        // before any input.
        scene.notifier.NotifyFrameworkInitialized();
        Assert.Equal(12u, scene.container.Build<ICubeService>().GetCount(new CubeTypeID(5)));
        Assert.True(((BadgeState)scene.container.Build<IBadgeState>()).IsUnlocked);
        Assert.True(badge.IsReady);

        // Showing activates only the badge for slot 2.
        scene.gui.HandleGuiInput(GuiScreens.LeagueBadgeRewardsScreen, GuiInputType.Show);
        Assert.True(view.slotBadges[2].activeSelf);
        Assert.False(view.slotBadges[0].activeSelf);
        // Hiding animates out: after 8 frames the view is still active with its scale shrinking,
        // and after 10 more it is closed.
        scene.gui.HandleGuiInput(GuiScreens.LeagueBadgeRewardsScreen, GuiInputType.Hide);
        PlayerLoop.Frames(8, Frame);
        Assert.True(view.IsActive());
        Assert.True(view.transform.localScale.x < 1f);
        Assert.Equal(GuiScreens.LeagueBadgeRewardsScreen, scene.gui.GetActiveScreen());

        PlayerLoop.Frames(10, Frame);
        Assert.False(view.IsActive());
        Assert.Equal(GuiScreens.None, scene.gui.GetActiveScreen());
    }

    [Fact]
    public void WalletChangeCountsBothTotalsUpOverTimeAndPulses()
    {
        var wallet = new Wallet();
        var widget = new GameObject("wallet").AddComponent<WalletWidget>();
        widget.rpTotalLabel = new GameObject("rp").AddComponent<UILabel>();
        widget.gcTotalLabel = new GameObject("gc").AddComponent<UILabel>();
        widget.scaleUpTransform = new GameObject("pulse").transform;
        widget.wallet = wallet;
        // One frame runs before the first totals are set.
        PlayerLoop.Frame(Frame);

        // The first count shows at once; five more GC take half a second.
        wallet.SetTotals(100, 5);
        Assert.Equal("100", widget.rpTotalLabel.text);
        PlayerLoop.Frames(5, Frame);
        // After 5 frames the pulse scale is above 1.5 and GC is still counting. After 20 more
        // frames GC shows 5, and 5 after that the scale is back at 1.
        Assert.True(widget.scaleUpTransform.localScale.x > 1.5f);
        Assert.NotEqual("5", widget.gcTotalLabel.text);
        PlayerLoop.Frames(20, Frame);
        Assert.Equal("5", widget.gcTotalLabel.text);
        PlayerLoop.Frames(5, Frame);
        Assert.Equal(1f, widget.scaleUpTransform.localScale.x, 3);

        // A thousand more RP take two seconds.
        wallet.SetTotals(1100, 5);
        // 50 frames (1 s) land between the two totals. 101 frames (2.02 s) finish the count to
        // 1100 while GC stays at 5.
        PlayerLoop.Frames(50, Frame);
        int halfway = int.Parse(widget.rpTotalLabel.text);
        Assert.InRange(halfway, 101, 1099);
        PlayerLoop.Frames(51, Frame);
        Assert.Equal("1100", widget.rpTotalLabel.text);
        Assert.Equal("5", widget.gcTotalLabel.text);
    }

    [Fact]
    public void LoadoutScreenFillsSlotsFromTheWeaponOrderThenSwapsAndDeletesAfterAConfirm()
    {
        var scene = new ScreenScene();
        var laser = new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium);
        var plasma = new WeaponDescriptor(ItemCategory.PlasmaCannon, ItemSize.Medium);
        ((WeaponOrderProvider)scene.container.Build<IWeaponOrderProvider>()).SetWeaponOrder(new WeaponOrder(new[] {
            ItemDescriptorKey.GenerateKey(laser), ItemDescriptorKey.GenerateKey(plasma) }));
        // Three slots for two ordered weapons: laser fills slot 0, plasma slot 1, and slot 2 stays
        // empty. Slot 0 starts selected and the cursor hidden.
        var view = ReorderView(3);
        var loadout = scene.Add(new WeaponReorderMediator());
        loadout.SetView(view);
        IItemDescriptor deleted = null;
        loadout.AddItemListener(item => deleted = item);
        WeaponReorderButton[] slots = view.buttons;

        scene.gui.HandleGuiInput(GuiScreens.ManageLoadoutScreen, GuiInputType.Show);
        Assert.True(view.IsActive());
        Assert.Equal(laser, slots[0].itemDescriptor);
        Assert.Equal("LaserCannon_Medium", slots[0].weaponSprite.spriteName);
        Assert.Equal("weapon_PlasmaCannon_Medium", slots[1].slotLabel.text);
        Assert.Null(slots[2].itemDescriptor);
        Assert.True(slots[0].selectedFrame.activeSelf);
        Assert.False(view.weaponCursor.gameObject.activeSelf);

        // The swap moves plasma to slot 0 and laser to slot 1, and the selection follows laser.
        slots[0].buttonState = WeaponReorderButton.State.Swap;
        slots[0].newIndex = 1;
        loadout.OnSlotClicked(slots[0]);
        Assert.Equal(plasma, slots[0].itemDescriptor);
        Assert.Equal(laser, slots[1].itemDescriptor);
        Assert.True(slots[1].selectedFrame.activeSelf);
        Assert.False(slots[0].selectedFrame.activeSelf);

        // Delete opens the confirm dialog and changes nothing yet. The confirm hands laser to the
        // item listener, empties slot 1 and closes the dialog.
        slots[1].buttonState = WeaponReorderButton.State.Delete;
        loadout.OnSlotClicked(slots[1]);
        Assert.True(view.confirmDeleteDialog.activeSelf);
        Assert.Equal(laser, slots[1].itemDescriptor);
        loadout.OnButtonClicked(ButtonType.WeaponReorderDeleteConfirm);
        Assert.Equal(laser, deleted);
        Assert.Null(slots[1].itemDescriptor);
        Assert.False(view.confirmDeleteDialog.activeSelf);
    }

    [Fact]
    public void LoadoutScreenTellsTheItemListenerAnUnplacedPickAndTheSlotListenerOtherwise()
    {
        var scene = new ScreenScene();
        var view = ReorderView(2);
        var loadout = scene.Add(new WeaponReorderMediator());
        loadout.SetView(view);
        var rail = new WeaponDescriptor(ItemCategory.RailGun, ItemSize.Medium);
        IItemDescriptor picked = null;
        WeaponReorderButton[] cancelled = null;
        loadout.AddItemListener(item => picked = item);
        loadout.AddButtonsListener(buttons => cancelled = buttons);

        // The picked weapon shows on the cursor. Confirming with it unplaced tells the item
        // listener, skips the buttons listener and closes the view.
        loadout.ShowItemSelection(rail);
        Assert.True(view.weaponCursor.gameObject.activeSelf);
        Assert.Equal("RailGun_Medium", view.weaponCursor.weaponSprite.spriteName);
        loadout.OnButtonClicked(ButtonType.Confirm);
        Assert.Equal(rail, picked);
        Assert.Null(cancelled);
        Assert.False(view.IsActive());

        // Opened again and closed with no pick, it cancels.
        picked = null;
        scene.gui.HandleGuiInput(GuiScreens.ManageLoadoutScreen, GuiInputType.Show);
        loadout.OnButtonClicked(ButtonType.Confirm);
        Assert.Same(view.buttons, cancelled);
        Assert.Null(picked);
        cancelled = null;

        // Once the pick is moved into slot 1 the cursor hides, and confirming reports the buttons,
        // not the item.
        loadout.ShowItemSelection(rail);
        view.buttons[1].buttonState = WeaponReorderButton.State.MoveToSlot;
        loadout.OnSlotClicked(view.buttons[1]);
        Assert.Equal(rail, view.buttons[1].itemDescriptor);
        Assert.False(view.weaponCursor.gameObject.activeSelf);
        loadout.OnButtonClicked(ButtonType.Confirm);
        Assert.Same(view.buttons, cancelled);
        Assert.Equal(GuiScreens.None, scene.gui.GetActiveScreen());
    }

    [Fact]
    public void CubesLeftCounterShowsTheSelectedTypeOnceLoadedAndFollowsChanges()
    {
        var scene = new ScreenScene();
        var cubes = new CubeService();
        var holder = new CubeHolder();
        var state = new StateNotifier();
        scene.container.Bind<ICubeService>().AsSingle(cubes);
        scene.container.Bind<ICubeHolder>().AsSingle(holder);
        scene.container.Bind<IStateNotifier>().AsSingle(state);
        ServeInventory(new Dictionary<string, int> { { "00000001", 10 }, { "00000002", 4 } });
        // Type 1 is selected before the presenter is built; the inventory holds 10 of type 1 and 4
        // of type 2.
        holder.Select(new CubeTypeID(1));
        var presenter = scene.container.Build<CubeGunPresenter>();
        var view = new GameObject("gun").AddComponent<CubeGunView>();
        view.cubesLeftLabel = new GameObject("left").AddComponent<UILabel>();

        presenter.SetGunView(view);
        // After the inventory loads the label stays empty, and it shows 10 only once the Activated
        // state is notified.
        cubes.RefreshInventory(() => { });
        Assert.Equal("", view.cubesLeftLabel.text);
        state.Notify(IStateNotifier.StateNotifierEvent.Activated);
        Assert.Equal("10", view.cubesLeftLabel.text);

        // A count change for the unselected type leaves the label alone. Changes to the selected
        // type, or selecting another type, update it.
        cubes.SetCount(new CubeTypeID(2), 3);
        Assert.Equal("10", view.cubesLeftLabel.text);
        cubes.SetCount(new CubeTypeID(1), 9);
        Assert.Equal("9", view.cubesLeftLabel.text);
        holder.Select(new CubeTypeID(2));
        Assert.Equal("3", view.cubesLeftLabel.text);
    }

    [Fact]
    public void HealthBarFollowsOnlyTheLocalPlayersHealth()
    {
        var scene = new ScreenScene();
        ((PlayerIdentityProvider)scene.container.Build<IPlayerIdentity>()).SetLocalPlayer(7, 1);
        var handler = scene.container.Build<PlayerDamageAnimationHandler>();
        var view = new GameObject("health").AddComponent<PlayerDamageAnimationView>();
        view.healthBar = new GameObject("bar").AddComponent<UISprite>();
        handler.SetDamageAnimationView(view);
        var stats = (StatsEventBus)scene.container.Build<IStatsEventBus>();

        // The local player 7 starts at 200, and 150 against 200 gives a fill of 0.75.
        stats.HealthInitialized(7, 200);
        stats.DamageDealt(3, 7, 150, TargetType.Player);
        Assert.Equal(0.75f, view.healthBar.fillAmount);
        // Damage dealt by player 7, damage to a team base, and health for player 8 all leave the
        // bar at 0.75.
        stats.DamageDealt(7, 8, 20, TargetType.Player);
        stats.DamageDealt(3, 7, 20, TargetType.TeamBase);
        stats.HealthInitialized(8, 50);
        Assert.Equal(0.75f, view.healthBar.fillAmount);

        // Once unsubscribed, damage to the local player no longer moves the bar.
        handler.UnsubscribeEvents();
        stats.DamageDealt(3, 7, 100, TargetType.Player);
        Assert.Equal(0.75f, view.healthBar.fillAmount);
    }

    /// <summary>
    /// Steps the enumerator to its end in one go, so every step of the switch runs before this
    /// returns.
    /// </summary>
    static void SwitchWorld(bool isNetworkGame)
    {
        var switching = new VisibilityUtility().SwitchWorld(isNetworkGame, false);
        while (switching.MoveNext())
        {
        }
    }

    /// <summary>
    /// Photon requests go to the stand-in server, where the handler reads its reply; an operation
    /// with no handler fails.
    /// </summary>
    static void ServePhoton(byte operationCode, Func<ExitGames.Client.Photon.OperationRequest, Dictionary<byte, object>> reply)
    {
        // Every service request is answered synchronously from PhotonServer.Answer; the error
        // callback is never called here.
        ServiceRequestBase.sendOperation = (request, onResponse, onError) => onResponse(PhotonServer.Answer(request));
        PhotonServer.Handle(operationCode, request => new OperationResponse { Parameters = reply(request) });
    }

    /// <summary>
    /// The server answers the balance request with the item amounts it holds.
    /// </summary>
    static void ServeInventory(Dictionary<string, int> held)
    {
        // Operation 64 answers with the held amounts under key 73 and zero under keys 74 and 75.
        ServePhoton(64, request => new Dictionary<byte, object> { { 73, held }, { 74, 0 }, { 75, 0 } });
    }

    /// <summary>
    /// The widget starts inactive with one menu object, so opening it can be seen through IsActive.
    /// </summary>
    static PauseMenuWidgetSimulation PauseWidget()
    {
        var widget = new GameObject("pause").AddComponent<PauseMenuWidgetSimulation>();
        widget.menus = new[] { new GameObject("testMode") };
        widget.gameObject.SetActive(false);
        return widget;
    }

    static GenericErrorDialogue ErrorDialogue()
    {
        var dialog = new GameObject("info").AddComponent<GenericErrorDialogue>();
        dialog.bodyLabel = new GameObject("body").AddComponent<UILabel>();
        dialog.gameObject.SetActive(false);
        return dialog;
    }

    /// <summary>
    /// Each slot gets a sprite, a label and a selection frame; the view also gets a cursor, a
    /// highlight and a confirm dialog. The view and the dialog start inactive so tests can see them
    /// open.
    /// </summary>
    static WeaponReorderView ReorderView(int slots)
    {
        var view = new GameObject("loadout").AddComponent<WeaponReorderView>();
        view.buttons = new WeaponReorderButton[slots];
        for (int i = 0; i < slots; i++)
        {
            view.buttons[i] = new GameObject("slot").AddComponent<WeaponReorderButton>();
            view.buttons[i].weaponSprite = view.buttons[i].gameObject.AddComponent<UISprite>();
            view.buttons[i].slotLabel = view.buttons[i].gameObject.AddComponent<UILabel>();
            view.buttons[i].selectedFrame = new GameObject("selected");
        }
        view.weaponCursor = new GameObject("cursor").AddComponent<WeaponReorderCursor>();
        view.weaponCursor.weaponSprite = view.weaponCursor.gameObject.AddComponent<UISprite>();
        view.highlight = new GameObject("highlight").transform;
        view.confirmDeleteDialog = new GameObject("confirm");
        view.confirmDeleteLabel = view.confirmDeleteDialog.AddComponent<UILabel>();
        view.confirmDeleteDialog.SetActive(false);
        view.gameObject.SetActive(false);
        return view;
    }

    /// <summary>
    /// Holds the container, notifier, GUI controller and legacy engines root that the screen tests
    /// share.
    /// </summary>
    sealed class ScreenScene
    {
        internal readonly ContextNotifier notifier = new ContextNotifier();
        internal readonly ContextContainer container;
        internal readonly GuiController gui;
        internal readonly ServerEvents network = new ServerEvents();
        readonly Svelto.ES.Legacy.EnginesRoot _root = new Svelto.ES.Legacy.EnginesRoot();

        /// <summary>
        /// The bindings MainSimulation makes for the screens, with the composition root's GUI
        /// controller in the legacy engines root.
        /// </summary>
        internal ScreenScene()
        {
            container = new ContextContainer(notifier);
            container.Bind<CommandBuilder>().AsSingle<CommandFactory>();
            container.Bind<InteractionBlocker>().AsSingle<TimeScaleController>();
            container.Bind<ITeleportCooldownController>().AsSingle<TeleportCooldownController>();
            container.Bind<NetworkEventSender>().AsSingle<PhotonNetworkEventSender>();
            container.Bind<ITargetLookup>().AsSingle<TargetingService>();
            container.Bind<IPlayerIdentity>().AsSingle<PlayerIdentityProvider>();
            container.Bind<ITeamInfo>().AsSingle<TeamInfo>();
            container.BindSelf<SessionState>();
            container.BindSelf<GuiController>();
            container.BindSelf<WeaponSubCategoryUtility>();
            container.Bind<IWeaponOrderProvider>().AsSingle<WeaponOrderProvider>();
            container.Bind<ServiceFactoryHost>().AsSingle<SimulationServiceFactory>();
            // IServiceRequestFactory resolves to the same instance as ServiceFactoryHost, so both
            // names share one factory.
            container.Bind<IServiceRequestFactory>().AsSingle(container.Build<ServiceFactoryHost>());
            container.Bind<IStatsEventBus>().AsSingle<StatsEventBus>();
            // The GUI controller is built only after the bindings above are in place and then
            // joins the root, where screens added later meet it.
            gui = container.Build<GuiController>();
            _root.AddEngine(gui);
        }

        /// <summary>
        /// As the composition root's AddComponent: injected, then handed to the engines.
        /// </summary>
        internal T Add<T>(T screen) where T : Svelto.ES.Legacy.IComponent
        {
            container.Inject(screen);
            _root.AddComponent(screen);
            return screen;
        }
    }
}
