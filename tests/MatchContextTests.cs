/*
 * Runs the match scene end to end. StartMatch signs a user in through the fake PlayerIO server and
 * answers Photon operation 47 with a stats table. It registers an inactive start prefab and
 * machine prefab as resources, then adds a SimulationContext that builds the match from them, and
 * reads back its root by reflection. Each test feeds input through the test Input, advances frames
 * with PlayerLoop, then checks the network events recorded in _sent, the posted audio events and
 * the objects in the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using NetworkEvents;
using PlayerIOClient;
using Simulation;
using UnityEngine;
using Xunit;

public class MatchContextTests : SceneTest
{
    /// <summary>
    /// Passing false to SetParent keeps the child's local position, rotation and scale at their
    /// defaults instead of preserving a world placement.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// xUnit creates a new instance of the class for every test, so each test reads a fresh record
    /// of the events the match sent.
    /// </summary>
    readonly ServerEvents _sent = new ServerEvents();

    public override void Dispose()
    {
        // The match switched the world to the network game; the other tests start offline.
        for (var switching = new VisibilityUtility().SwitchWorld(false, false); switching.MoveNext(); )
        {
        }
        // The world switch runs before the base disposal, while the scene still exists.
        base.Dispose();
    }

    /// <summary>
    /// Starts the match scene's context over a start prefab with the HUD's power bar and the pause
    /// menu's window with its teleport button, and a machine prefab with a body, its head light and a laser cannon.
    /// </summary>
    static MatchSimulation StartMatch()
    {
        // Any sign-in succeeds and the connection is named after the username argument, so the
        // match runs as "pilot".
        PlayerIOServer.Authenticator = (connectionId, arguments) => arguments["username"];
        AppContext.GetInstance().SimpleConnect("pilot", "secret", client => { }, error => { });
        // One frame runs the loop so the pending sign-in is processed before anything else is set
        // up.
        PlayerLoop.Frame(Frame);
        // The items' stats: the laser's 0.4 s between shots and 15 power, and the modules'.
        var stats = new Dictionary<string, Hashtable>();
        // Item "256" gets 0.4 under the first key and the other three get 10; all four get 15
        // under the second key.
        foreach (string item in new[] { "256", "2560", "2816", "3072" })
            stats[item] = new Hashtable { { "1839995794", item == "256" ? 0.4f : 10f }, { "1839995827", 15f } };
        // Every request for operation 47 gets this same table under parameter 1.
        PhotonServer.Handle(47, request => new OperationResponse { Parameters = new Dictionary<byte, object> { { 1, stats } } });
        var start = new GameObject("start");
        // The prefab stays inactive, so its own components never run; the tests find its
        // instantiated copy by the name "start(Clone)".
        start.SetActive(false);
        start.AddComponent<BulletDespawnTimings>();
        PowerBar power = Child(start, "power").AddComponent<PowerBar>();
        power.powerValue = 100f;
        power.gameObject.AddComponent<PowerBarNodeHolder>();
        GameObject pauseMenu = Child(start, "pause");
        GameObject teleport = Child(Child(pauseMenu, "testMode"), "teleport");
        teleport.AddComponent<UIButton>();
        teleport.AddComponent<PauseMenuButton>().buttonType = ButtonType.Teleport;
        // The pause widget's only menu is the testMode object, which holds the teleport button.
        pauseMenu.AddComponent<PauseMenuWidgetSimulation>().menus = new[] { teleport.transform.parent.gameObject };
        // The menu starts hidden, so the first pause press in the tests opens it.
        pauseMenu.SetActive(false);
        Resources.Register(StringLookup.Get(1840015257), start);
        var effect = new GameObject("effect");
        effect.AddComponent<SpawnEffectController>();
        Resources.Register("MachineSpawnEffect", effect);
        var machine = new GameObject("machine") { tag = "Player" };
        machine.SetActive(false);
        GameObject body = Child(machine, "body");
        body.AddComponent<BoxCollider>();
        // LocalPlayerRigidbody is pointed at the Rigidbody on the same body object.
        body.AddComponent<LocalPlayerRigidbody>().rb = body.AddComponent<Rigidbody>();
        body.AddComponent<MachineOwnerMonoBehaviour>();
        body.AddComponent<MachineGroundedMonoBehaviour>();
        body.AddComponent<MachineInputMonoBehaviour>();
        body.AddComponent<MachineInputWrapper>();
        body.AddComponent<MachineGroundedNodeHolder>();
        body.AddComponent<MachineInputNodeHolder>();
        Child(body, "light").AddComponent<Light>().gameObject.AddComponent<HeadLightSwitch>();
        WeaponComponents laser = Child(machine, "laser").AddComponent<WeaponComponents>();
        laser.itemDescriptor = new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium);
        laser.muzzleFlashLocation = Child(laser.gameObject, "muzzle").transform;
        laser.projectilePrefab = new GameObject("shot");
        // The projectile prefab stays inactive, so it never adds to the count of active shot
        // objects.
        laser.projectilePrefab.SetActive(false);
        laser.projectilePrefab.AddComponent<LaserProjectileMonoBehaviour>();
        foreach (var holder in new[] { typeof(WeaponFireTimingNodeHolder), typeof(NextWeaponToFireNodeHolder), typeof(HardwareHealthStatusNodeHolder), typeof(LaserWeaponShootingNodeHolder), typeof(ProjectileSpawnNodeHolder) })
            laser.gameObject.AddComponent(holder);
        Resources.Register("Machine", machine);

        // Adding the context starts the match; the two frames let it build before its root is
        // read.
        var context = new GameObject("match").AddComponent<SimulationContext>();
        PlayerLoop.Frames(2, Frame);
        // The root is the private _applicationRoot field, declared on SimulationContext's base
        // class, so reflection reads it from BaseType.
        return (MatchSimulation)typeof(SimulationContext).BaseType.GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
    }

    [Fact]
    public void TheRunningMatchSpawnsTheMachineAndItsInputSwitchesTheLightAndFiresTheLaserAtItsCooldown()
    {
        StartMatch();
        Input.SetAxis("TOGGLE_LIGHT", 1f);
        Input.SetAxis("FIRE_1", 1f);
        // Held for a second: shots at 0, 0.4 and 0.8 s.
        PlayerLoop.Frames(50, Frame);

        Assert.Contains(NetworkEvent.RequestSpawnPoint, _sent.events);
        Assert.Equal(new[] { "MachineSpawn", "WeaponSwitch_Laser" }, Fabric.EventManager.Instance.postedEvents.Select(posted => posted.name).Take(2));
        // The prefab's light is excluded because its grandparent is named "machine". Only the
        // spawned machine's light is checked, and one toggle press must have switched it off.
        Assert.False(PlayerLoop.objects.Single(o => o.name == "light" && o.transform.parent.parent.name != "machine").GetComponent<Light>().enabled);
        Assert.Equal(3, PlayerLoop.objects.Count(o => o.name == "shot" && o.activeSelf));
        Assert.True(VisibilityUtility.IsNetworkGame());
    }

    [Fact]
    public void ThePauseKeyTogglesThePauseMenuOfTheRunningNetworkGameUnlessShortcutsAreBlocked()
    {
        GuiController gui = StartMatch().GuiController;
        GameObject window = PlayerLoop.objects.Single(o => o.name == "pause" && o.transform.parent.name == "start(Clone)");
        // Pressing in one frame and releasing in the next makes each call a single, separate
        // press.
        Action pressPause = () =>
        {
            Input.SetButton(StringLookup.Get(1840035134), true);
            PlayerLoop.Frame(Frame);
            Input.SetButton(StringLookup.Get(1840035134), false);
            PlayerLoop.Frame(Frame);
        };

        pressPause();
        Assert.True(window.activeSelf);
        Assert.Equal(GuiScreens.PauseMenu, gui.GetActiveScreen());
        // Opening the pause menu leaves the game's time running.
        Assert.Equal(1f, Time.timeScale);
        pressPause();
        Assert.False(window.activeSelf);
        // With keyboard input blocked, the same press leaves the menu closed.
        gui.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        pressPause();
        Assert.False(window.activeSelf);
    }

    [Fact]
    public void TeleportClickedInThePauseMenuRequestsTheTeleportAndHidesTheMenu()
    {
        StartMatch();
        GameObject window = PlayerLoop.objects.Single(o => o.name == "pause" && o.transform.parent.name == "start(Clone)");
        // The pause button is held across two frames, which opens the menu before the click.
        Input.SetButton(StringLookup.Get(1840035134), true);
        PlayerLoop.Frames(2, Frame);
        window.GetComponentInChildren<UIButton>().Click();
        PlayerLoop.Frame(Frame);

        Assert.Contains(NetworkEvent.RequestTeleport, _sent.events);
        Assert.False(window.activeSelf);
    }
}
