/*
 * One MonoBehaviour implements many small component interfaces, so every engine asking for any of
 * them gets the same object and sees the same values. Plain values are public auto-properties
 * written by the building code. Dispatchers and the three id sets have private setters and are
 * created only in Awake, each dispatcher constructed with this component. Anything that subscribes
 * to a dispatcher or reads a set must wait until Awake has run, because before that they are null.
 */
using System.Collections.Generic;
using Simulation;
using UnityEngine;

/// <summary>
/// The components of a weapon (or module) on the machine that its nodes read: who owns it, what
/// item it is, its timings, costs, projectiles, muzzle, aim order, lock-on and the players its
/// shots leave alone, each with the dispatchers the engines and its effects listen to. Values are
/// set where the weapon is built; dispatchers and sets are made on wake, so each copy of a prefab
/// gets its own.
/// </summary>
public sealed class WeaponComponents : MonoBehaviour, IWeaponOwnerComponent, IItemDescriptorComponent,
    IWeaponHealthStatusComponent, IFireTimingComponent, IWeaponCooldownComponent, IWeaponFireCostComponent,
    IProjectilePrefabComponent, IProjectileCreationComponent, IMuzzleFlashComponent, IAfterEffectsComponent,
    IAlignmentRectifierComponent, IFireOrderComponent, IShootingComponent, ICubePositionComponent,
    IProjectileRangeComponent, IProjectileDamageStatsComponent, ICameraShakeComponent, IWeaponActiveComponent,
    IHitSomethingComponent, ILockOnTargetingParametersComponent, IPlayersExcludedFromLockOnComponent,
    INanoCanHealComponent, IAeroflakNoExplosionDataComponent
{
    public int ownerId { get; set; }
    public int machineId { get; set; }
    public bool weaponOwnedByMe { get; set; }
    public bool ownedByAi { get; set; }
    public bool isEnemy { get; set; }
    public IItemDescriptor itemDescriptor { get; set; }
    public Dispatcher<IWeaponHealthStatusComponent, int> weaponDestroyed { get; private set; }
    public Dispatcher<IWeaponHealthStatusComponent, int> weaponEnabled { get; private set; }
    public Dispatcher<IFireTimingComponent, IItemDescriptor> timingsLoaded { get; private set; }
    public float delayBetweenShots { get; set; }
    /// <summary>
    /// Not created in Awake, unlike the sets, so it stays null until the building code assigns it.
    /// </summary>
    public float[] groupFirePeriod { get; set; }
    public float weaponCooldown { get; set; }
    public float weaponFireCost { get; set; }
    public GameObject projectilePrefab { get; set; }
    public GameObject projectilePrefabEnemy { get; set; }
    public Dispatcher<IProjectileCreationComponent, int> createProjectile { get; private set; }
    public Vector3 launchDirection { get; set; }
    public Transform muzzleFlashLocation { get; set; }
    public Dispatcher<IAfterEffectsComponent, int> applyRecoil { get; private set; }
    public Dispatcher<IAfterEffectsComponent, int> applyCamShake { get; private set; }
    public Dispatcher<IAfterEffectsComponent, int> playMuzzleFlash { get; private set; }
    public Dispatcher<IAfterEffectsComponent, int> playFiringSound { get; private set; }
    public bool isPaused { get; set; }
    public Dispatcher<IFireOrderComponent, int> nextElegibleWeaponToFire { get; private set; }
    public Dispatcher<IShootingComponent, int> shotIsGoingToBeFired { get; private set; }
    public Vector3 position { get; set; }
    public float maxRange { get; set; }
    public int damage { get; set; }
    public CameraShake cameraShake { get; set; }
    public float cameraShakeDuration { get; set; }
    public float cameraShakeMagnitude { get; set; }
    public bool active { get; set; }
    public Dispatcher<IHitSomethingComponent, HitInfo> hitEnemy { get; private set; }
    public Dispatcher<IHitSomethingComponent, HitInfo> hitProtonium { get; private set; }
    public float lockTime { get; set; }
    public float changeLockTime { get; set; }
    public float lockOnConeDot { get; set; }
    public float fullLockReleaseTime { get; set; }
    public bool isLooseLock { get; set; }
    public bool notifyTargetOfLock { get; set; }
    /// <summary>
    /// These sets start empty and can only be changed in place, since their setters are private;
    /// adding an id that is already present changes nothing.
    /// </summary>
    public HashSet<int> playersExcludedFromLockOn { get; private set; }
    public HashSet<int> playersCantBeHealed { get; private set; }
    public HashSet<int> machinesExcludedFromExplosion { get; private set; }

    /// <summary>
    /// A copy created inactive keeps null dispatchers and sets until it is first activated, because
    /// Unity runs Awake only then.
    /// </summary>
    void Awake()
    {
        // Weapons start active, and Awake overwrites any value assigned to this property before
        // the component woke.
        active = true;
        weaponDestroyed = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
        weaponEnabled = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
        timingsLoaded = new Dispatcher<IFireTimingComponent, IItemDescriptor>(this);
        createProjectile = new Dispatcher<IProjectileCreationComponent, int>(this);
        applyRecoil = new Dispatcher<IAfterEffectsComponent, int>(this);
        applyCamShake = new Dispatcher<IAfterEffectsComponent, int>(this);
        playMuzzleFlash = new Dispatcher<IAfterEffectsComponent, int>(this);
        playFiringSound = new Dispatcher<IAfterEffectsComponent, int>(this);
        nextElegibleWeaponToFire = new Dispatcher<IFireOrderComponent, int>(this);
        shotIsGoingToBeFired = new Dispatcher<IShootingComponent, int>(this);
        hitEnemy = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
        hitProtonium = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
        playersExcludedFromLockOn = new HashSet<int>();
        playersCantBeHealed = new HashSet<int>();
        machinesExcludedFromExplosion = new HashSet<int>();
    }
}
