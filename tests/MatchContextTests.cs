using System.Linq;
using Simulation;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;
using Xunit;

public class MatchContextTests : SceneTest
{
    /// <summary>
    /// A script of the start prefab: the context injects it with what the spawn code uses.
    /// </summary>
    sealed class Spawner : MonoBehaviour
    {
        [Inject] internal IGameObjectFactory factory { get; set; }
        [Inject] internal UnityEnginesRoot nodeRoot { get; set; }
        [Inject] internal RigidbodyRegistry bodies { get; set; }
        [Inject] internal ItemRegistry items { get; set; }
    }

    [Fact]
    public void AMachineSpawnedInTheRunningMatchGetsItsInputAndReachesTheWeaponAndGroundingEngines()
    {
        var start = new GameObject("start");
        start.SetActive(false);
        start.AddComponent<BulletDespawnTimings>();
        start.AddComponent<Spawner>();
        Resources.Register(StringLookup.Get(1840015257), start);
        new GameObject("match").AddComponent<SimulationContext>();
        PlayerLoop.Frame(Frame);
        Spawner spawner = PlayerLoop.objects.Select(o => o.GetComponent<Spawner>()).First(s => s != null && s.factory != null);

        var machine = new GameObject("machine");
        machine.SetActive(false);
        machine.AddComponent<Rigidbody>();
        machine.AddComponent<MachineGroundedMonoBehaviour>();
        machine.AddComponent<MachineOwnerMonoBehaviour>().SetOwnedByMe(true);
        machine.AddComponent<MachineInputMonoBehaviour>();
        machine.AddComponent<MachineInputWrapper>();
        machine.AddComponent<MachineGroundedNodeHolder>();
        machine.AddComponent<MachineInputNodeHolder>();
        var weapon = new GameObject("laser").AddComponent<WeaponComponents>();
        weapon.transform.SetParent(machine.transform);
        weapon.itemDescriptor = new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium);
        weapon.machineId = 7;
        weapon.weaponOwnedByMe = true;
        weapon.delayBetweenShots = 0.5f;
        weapon.groupFirePeriod = new[] { 2f };
        weapon.gameObject.AddComponent<WeaponFireTimingNodeHolder>();

        GameObject built = spawner.factory.Build(machine);
        spawner.bodies.RegisterRigidbody(TargetType.Player, 7, built.GetComponent<Rigidbody>());
        spawner.nodeRoot.BuildEntity(7, built);
        Input.SetAxis("TOGGLE_LIGHT", 1f);
        PlayerLoop.Frame(Frame);
        spawner.items.NotifyWeaponSelected(7, weapon.itemDescriptor);

        Assert.True(built.GetComponent<MachineInputWrapper>().toggleLight);
        Assert.True(((IMachineGroundedComponent)built.GetComponent<MachineGroundedMonoBehaviour>()).grounded);
        Assert.Equal(1f, built.GetComponentInChildren<WeaponComponents>().weaponCooldown);
    }
}
