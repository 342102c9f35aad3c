using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The match scene: the player signs in and the game server's connection opens, as the front end
/// leaves them; then the context object starts the match's composition root, which builds the start
/// prefab and spawns the machine prefab, and the player's input lines reach the input stand-in at
/// their frames. Each audio event posted is printed as the player hears it.
/// </summary>
public static class MatchScene
{
    const float FrameTime = 1f / 60f;
    public const int DefaultFrames = 300;

    /// <summary>
    /// Each input line is FRAME NAME VALUE: the name of a button on a shown window clicks it when
    /// VALUE is not 0, a CharacterInputAxis name sets that axis, any other name holds the button (or
    /// key) down while VALUE is not 0.
    /// </summary>
    public static int Run(int frames, TextReader inputLines)
    {
        var input = new Dictionary<int, List<string[]>>();
        for (string line = inputLines.ReadLine(); line != null; line = inputLines.ReadLine())
        {
            string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length != 3)
                continue;
            int frame = int.Parse(fields[0]);
            if (!input.ContainsKey(frame))
                input[frame] = new List<string[]>();
            input[frame].Add(fields);
        }

        Dictionary<string, string> settings = MatchServers.Load();
        MatchServers.Register(settings);
        if (!SignIn(settings))
        {
            Console.WriteLine("[match] the sign-in failed");
            return 1;
        }
        Resources.Register(StringLookup.Get(1840015257), StartPrefab(settings));
        Resources.Register("Machine", MachinePrefab());
        Resources.Register("MachineSpawnEffect", SpawnEffectPrefab());
        SimulationContext context = new GameObject("Match").AddComponent<SimulationContext>();
        PrintSeen();
        for (int frame = 0; frame < frames; frame++)
        {
            List<string[]> lines;
            if (input.TryGetValue(frame, out lines))
                foreach (string[] fields in lines)
                {
                    Console.WriteLine("[input] frame " + frame + ": " + fields[1] + " " + fields[2]);
                    float value = float.Parse(fields[2], CultureInfo.InvariantCulture);
                    UIButton button = ShownButton(fields[1]);
                    if (button != null)
                    {
                        if (value != 0f)
                            button.Click();
                    }
                    else if (Enum.IsDefined(typeof(CharacterInputAxis), fields[1]))
                        Input.SetAxis(fields[1], value);
                    else
                        Input.SetButton(fields[1], value != 0f);
                }
            PlayerLoop.Frame(FrameTime);
            PrintSeen();
        }
        UnityEngine.Object.Destroy(context.gameObject);
        PlayerLoop.Frame(FrameTime);
        Console.WriteLine("[match] ran " + frames + " frames");
        return 0;
    }

    /// <summary>
    /// The button of that name on a shown window, if there is one.
    /// </summary>
    static UIButton ShownButton(string name)
    {
        foreach (GameObject shown in PlayerLoop.objects)
        {
            UIButton button = shown.GetComponent<UIButton>();
            if (shown.name == name && button != null && button.isActiveAndEnabled)
                return button;
        }
        return null;
    }

    /// <summary>
    /// Signs in the settings' player with the sign-in service and PlayerIO, and opens the game
    /// server's connection.
    /// </summary>
    static bool SignIn(Dictionary<string, string> settings)
    {
        for (IEnumerator loading = FallbackConfig.BuildRedis(() => { }); loading.MoveNext(); )
        {
        }
        string user = settings["User"];
        RoboAuthService.Authenticate(user, settings["Password"], response =>
        {
            Authentication.User.Initialize(user, null, (string)response["userData"], false, null);
            AppContext.GetInstance().Authenticate(user, (string)response["userData"],
                client => Console.WriteLine("[match] signed in as " + client.ConnectUserId), error => { });
        }, () => { }, error => { });
        for (int frame = 0; frame < 10 && NetworkRequest.connection == null; frame++)
            PlayerLoop.Frame(FrameTime);
        ServerConnection.GetInstance().GetConnection();
        return NetworkRequest.connection != null;
    }

    static List<Fabric.PostedEvent> _audio;
    static int _audioPrinted;
    static readonly Dictionary<GameObject, bool> _screens = new Dictionary<GameObject, bool>();
    static readonly Dictionary<Light, bool> _lights = new Dictionary<Light, bool>();

    /// <summary>
    /// Prints each audio event posted since the last call, as it is heard.
    /// </summary>
    internal static void PrintHeard()
    {
        List<Fabric.PostedEvent> posted = Fabric.EventManager.Instance.postedEvents;
        if (posted != _audio)
        {
            _audio = posted;
            _audioPrinted = 0;
        }
        for (; _audioPrinted < posted.Count; _audioPrinted++)
            Console.WriteLine("[audio] " + posted[_audioPrinted].name + " " + posted[_audioPrinted].action);
    }

    /// <summary>
    /// Prints what was heard, then each light switched on or off and each screen window shown or
    /// hidden, with the time scale after it, as the frame shows them.
    /// </summary>
    static void PrintSeen()
    {
        PrintHeard();
        foreach (GameObject lit in PlayerLoop.objects)
        {
            Light light = lit.GetComponent<Light>();
            bool on;
            if (light == null || (_lights.TryGetValue(light, out on) && on == light.enabled))
                continue;
            if (_lights.ContainsKey(light))
                Console.WriteLine("[light] " + lit.name + (light.enabled ? " on" : " off"));
            _lights[light] = light.enabled;
        }
        foreach (GameObject window in PlayerLoop.objects)
        {
            bool shown;
            if (window.GetComponent<PauseMenuWidgetSimulation>() == null || (_screens.TryGetValue(window, out shown) && shown == window.activeSelf))
                continue;
            if (_screens.ContainsKey(window) || window.activeSelf)
                Console.WriteLine("[screen] " + window.name + (window.activeSelf ? " shown" : " hidden") + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
            _screens[window] = window.activeSelf;
        }
    }

    /// <summary>
    /// What the match scene holds before anything spawns: the bullet holes' despawn timings, the
    /// HUD's power bar with its warning and the pause menu's window, closed, with its buttons.
    /// </summary>
    static GameObject StartPrefab(Dictionary<string, string> settings)
    {
        var prefab = new GameObject("MatchStart");
        prefab.SetActive(false);
        prefab.AddComponent<BulletDespawnTimings>();
        GameObject hud = Child(prefab, "PowerBar");
        PowerBar powerBar = hud.AddComponent<PowerBar>();
        powerBar.powerValue = float.Parse(settings["Power"], CultureInfo.InvariantCulture);
        powerBar.notEnoughPowerWarning = Child(hud, "NotEnoughPower");
        hud.AddComponent<Simulation.PowerBarNodeHolder>();
        GameObject pauseMenu = Child(prefab, "PauseMenu");
        GameObject testMode = Child(pauseMenu, "TestMode");
        foreach (ButtonType type in new[] { ButtonType.Confirm, ButtonType.Cancel, ButtonType.Teleport })
        {
            GameObject button = Child(testMode, type.ToString());
            button.AddComponent<UIButton>();
            button.AddComponent<PauseMenuButton>().buttonType = type;
        }
        pauseMenu.AddComponent<PauseMenuWidgetSimulation>().menus = new[] { testMode };
        pauseMenu.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// The player's machine as its prefab holds it: a tagged root with the body (its physics,
    /// owner, input, grounding and head light), a laser cannon on each side and a cloak module.
    /// </summary>
    static GameObject MachinePrefab()
    {
        var prefab = new GameObject("Machine");
        prefab.SetActive(false);
        prefab.tag = "Player";
        GameObject body = Child(prefab, "Body");
        body.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 4f);
        body.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("cubes"));
        body.AddComponent<Simulation.LocalPlayerRigidbody>().rb = body.AddComponent<Rigidbody>();
        body.AddComponent<Simulation.MachineOwnerMonoBehaviour>();
        body.AddComponent<Simulation.MachineGroundedMonoBehaviour>();
        body.AddComponent<Simulation.MachineInputMonoBehaviour>();
        body.AddComponent<MachineInputWrapper>();
        body.AddComponent<Simulation.MachineGroundedNodeHolder>();
        body.AddComponent<Simulation.MachineInputNodeHolder>();
        GameObject headLight = Child(body, "HeadLight");
        headLight.AddComponent<Light>();
        headLight.AddComponent<Simulation.HeadLightSwitch>();

        GameObject laserShot = new GameObject("LaserShot");
        laserShot.SetActive(false);
        laserShot.AddComponent<LaserProjectileMonoBehaviour>();
        var trail = laserShot.AddComponent<LaserProjectileComponents>();
        trail.trailRenderer = laserShot.AddComponent<TrailRenderer>();
        trail.trailRenderer.time = trail.defaultTrailTime = 0.3f;
        laserShot.AddComponent<LaserProjectileTrailNodeHolder>();
        laserShot.AddComponent<ShotView>();
        foreach (float side in new[] { -1f, 1f })
        {
            WeaponComponents laser = Item(prefab, side < 0f ? "LaserLeft" : "LaserRight", new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium));
            laser.transform.localPosition = laser.position = new Vector3(side, 1f, 1f);
            laser.groupFirePeriod = new[] { 1f, 1f };
            laser.projectilePrefab = laser.projectilePrefabEnemy = laserShot;
            laser.muzzleFlashLocation = Child(laser.gameObject, "Muzzle").transform;
            laser.gameObject.AddComponent<Simulation.WeaponFireTimingNodeHolder>();
            laser.gameObject.AddComponent<NextWeaponToFireNodeHolder>();
            laser.gameObject.AddComponent<LaserWeaponShootingNodeHolder>();
            laser.gameObject.AddComponent<ProjectileSpawnNodeHolder>();
        }

        var cloakModule = new ModuleDescriptor(ItemCategory.CloakModule, ItemSize.Medium);
        ModuleComponents cloak = Item(prefab, "Cloak", cloakModule).gameObject.AddComponent<ModuleComponents>();
        cloak.descriptor = cloakModule;
        cloak.normalMaterial = cloak.highlightMaterial = new Material(Shader.Find("cloak"));
        cloak.icon = Child(cloak.gameObject, "Icon");
        cloak.label = Child(cloak.gameObject, "Label");
        cloak.background = Child(cloak.gameObject, "Background");
        cloak.badge = Child(cloak.gameObject, "Badge");
        cloak.badge.SetActive(false);
        cloak.readyEffect = Child(cloak.gameObject, "Ready");
        cloak.gameObject.AddComponent<CloakModuleNodeHolder>();
        return prefab;
    }

    static WeaponComponents Item(GameObject machine, string name, IItemDescriptor descriptor)
    {
        WeaponComponents item = Child(machine, name).AddComponent<WeaponComponents>();
        item.itemDescriptor = descriptor;
        item.gameObject.AddComponent<HardwareHealthStatusNodeHolder>();
        return item;
    }

    /// <summary>
    /// The spawn effect the machine's spawn plays, pooled by its name.
    /// </summary>
    static GameObject SpawnEffectPrefab()
    {
        var prefab = new GameObject("SpawnEffect");
        prefab.SetActive(false);
        prefab.AddComponent<SpawnEffectController>();
        return prefab;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// What the player sees of a shot: where and when it appears.
    /// </summary>
    sealed class ShotView : MonoBehaviour
    {
        bool _shown;

        void OnEnable()
        {
            _shown = false;
        }

        void Update()
        {
            if (_shown)
                return;
            _shown = true;
            Console.WriteLine("[shot] " + name + " at " + transform.position + ", " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        }
    }
}
