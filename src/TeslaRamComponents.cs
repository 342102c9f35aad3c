using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The tesla-side components of a tesla ram, beside its WeaponComponents: the local pose it returns
/// to (the one it wakes in), what it touches and the dispatchers that turn its effect on and off.
/// </summary>
public sealed class TeslaRamComponents : MonoBehaviour, ITransformComponent, IInitialTeslaPositionComponent,
    ITeslaTargetComponent, ITeslaEffectComponent
{
    public Transform T { get { return transform; } }
    public Vector3 initialPosition { get; private set; }
    public Quaternion initialRotation { get; private set; }
    public bool hasTarget { get; set; }
    public FasterList<Collider> targetColliders { get; private set; }
    public TargetType targetType { get; set; }
    public int playerId { get; set; }
    public int machineId { get; set; }
    public Vector3 hitPoint { get; set; }
    public Dispatcher<ITeslaEffectComponent, int> teslaEnabled { get; private set; }
    public Dispatcher<ITeslaEffectComponent, int> teslaDisabled { get; private set; }

    void Awake()
    {
        initialPosition = transform.localPosition;
        initialRotation = transform.localRotation;
        targetColliders = new FasterList<Collider>();
        teslaEnabled = new Dispatcher<ITeslaEffectComponent, int>(this);
        teslaDisabled = new Dispatcher<ITeslaEffectComponent, int>(this);
    }
}
