using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Spawns the local player's machine once the match's framework is initialized: it asks the game
/// server for a spawn point, builds the machine prefab, registers the machine where the engines look
/// it up, builds its body, weapons and modules as entities and tells the spawn listeners.
/// </summary>
sealed class MachineSpawnController : IWaitForFrameworkInitialization
{
    const string MachinePrefab = "Machine";
    const string SpawnEffectPrefab = "MachineSpawnEffect";

    [Inject] internal CommandBuilder CommandFactory { private get; set; }
    [Inject] internal IGameObjectFactory GameObjectFactory { private get; set; }
    [Inject] internal UnityEnginesRoot EnginesRoot { private get; set; }
    [Inject] internal IPlayerIdentity PlayerIdentity { private get; set; }
    [Inject] internal ITargetLookup TargetLookup { private get; set; }
    [Inject] internal PlayerIdRegistry PlayerIdRegistry { private get; set; }
    [Inject] internal EntityLookup EntityLookup { private get; set; }
    [Inject] internal RigidbodyRegistry RigidbodyRegistry { private get; set; }
    [Inject] internal IWeaponOrderProvider WeaponOrderProvider { private get; set; }
    [Inject] internal WeaponStatsLoader WeaponStatsLoader { private get; set; }
    [Inject] internal MachineSpawnEffect MachineSpawnEffect { private get; set; }
    [Inject] internal EventBus EventBus { private get; set; }
    [Inject] internal SceneEvents SceneEvents { private get; set; }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        MachineSpawnEffect.Initialize((GameObject)Resources.Load(SpawnEffectPrefab), AudioFabricEvent.Name(AudioFabricGameEvents.MachineSpawn));
        CommandFactory.Build<RequestSpawnPointCommand>().Execute();
        SpawnLocalMachine();
    }

    /// <summary>
    /// The local player's machine goes by the player's id. Its weapons and modules are built before
    /// its body, so they are in place when the body's engines select the first loadout slot.
    /// </summary>
    void SpawnLocalMachine()
    {
        int playerId = PlayerIdentity.GetPlayerId();
        int teamId = PlayerIdentity.GetTeamId();
        int machineId = playerId;
        GameObject machine = GameObjectFactory.Build(MachinePrefab);
        GameObject body = machine.GetComponentInChildren<MachineInputMonoBehaviour>().gameObject;
        body.GetComponent<IMachineOwnerComponent>().ownedByMe = true;
        IMachineControl machineControl = body.GetComponent<IMachineControl>();
        body.GetComponent<IMachineInputComponent>().machineInput = machineControl;

        TargetLookup.RegisterTarget(TargetType.Player, playerId, teamId);
        PlayerIdRegistry.RegisterMachine(TargetType.Player, playerId, machineId);
        PlayerIdRegistry.RegisterPlayer(TargetType.Player, playerId, machineId);
        EntityLookup.RegisterRoot(TargetType.Player, machineId, machine);
        RigidbodyRegistry.RegisterRigidbody(TargetType.Player, machineId, body.GetComponent<Rigidbody>());

        foreach (WeaponComponents item in machine.GetComponentsInChildren<WeaponComponents>())
        {
            item.ownerId = playerId;
            item.machineId = machineId;
            item.weaponOwnedByMe = true;
            WeaponOrderProvider.GetSpawnSortedItems().Add(item.itemDescriptor);
            WeaponStatsLoader.LoadStats(item);
            EnginesRoot.BuildEntity(item.gameObject.GetInstanceID(), item.gameObject);
        }
        EnginesRoot.BuildEntity(machineId, body);

        var bodies = new FasterList<LocalPlayerRigidbody>();
        bodies.Add(body.GetComponent<LocalPlayerRigidbody>());
        var renderers = new FasterList<Renderer>();
        foreach (Renderer renderer in machine.GetComponentsInChildren<Renderer>())
            renderers.Add(renderer);
        var spawnInfo = new PlayerSpawnInfo
        {
            playerId = playerId,
            teamId = teamId,
            PlayerName = AppContext.GetInstance().GetUserName(),
            character = new CharacterComponents { machineInput = new IMachineControl[] { machineControl } },
            mainEntityComponents = new MachineEntityComponents
            {
                machines = bodies,
                machineInfo = new MachineInfo { MachineSize = body.GetComponent<Collider>().bounds.size },
                machineRenderers = renderers
            }
        };
        EventBus.RaisePlayerSpawned(spawnInfo);
        SceneEvents.RaiseLocalPlayerSetup(playerId);
    }
}
