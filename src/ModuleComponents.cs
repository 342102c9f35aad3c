using System;
using Simulation;
using UnityEngine;

/// <summary>
/// A module of the machine with its HUD slot, beside its WeaponComponents: its item, slot state and
/// HUD objects. Using it at a slot index tells its listeners. While its draining is on it drains
/// the power store's bar at drainRate a second and, once the power has run out, stops and tells so with its
/// owner's id.
/// </summary>
public sealed class ModuleComponents : MonoBehaviour, ModuleItem, IManaDrainComponent
{
    public IItemDescriptor descriptor;
    public float weight;
    public bool equipped;
    public bool locked;
    public Material normalMaterial;
    public Material highlightMaterial;
    public GameObject readyEffect;
    public GameObject icon;
    public GameObject label;
    public GameObject background;
    public GameObject badge;

    [Svelto.IoC.Inject]
    internal PowerStore PowerStore { private get; set; }

    Action<ItemCategory, int> _used;
    bool _draining;

    public float drainRate { get; set; }
    public Dispatcher<IManaDrainComponent, bool> activateManaDraining { get; private set; }
    public Dispatcher<IManaDrainComponent, int> manaDrained { get; private set; }

    void Awake()
    {
        activateManaDraining = new Dispatcher<IManaDrainComponent, bool>(this);
        activateManaDraining.observers += (sender, draining) => _draining = draining;
        manaDrained = new Dispatcher<IManaDrainComponent, int>(this);
    }

    void Update()
    {
        if (_draining == false)
            return;
        PowerBar powerBar = PowerStore.powerBar;
        powerBar.powerValue = Mathf.Max(0f, powerBar.powerValue - drainRate * Time.deltaTime);
        if (powerBar.powerValue > 0f)
            return;
        _draining = false;
        int ownerId = GetComponent<IWeaponOwnerComponent>().ownerId;
        manaDrained.Dispatch(ref ownerId);
    }

    public void AddUsedListener(Action<ItemCategory, int> listener)
    {
        _used += listener;
    }

    public void RemoveUsedListener(Action<ItemCategory, int> listener)
    {
        _used -= listener;
    }

    public ItemCategory GetCategory()
    {
        return descriptor.itemCategory;
    }

    public void SetWeight(float weight)
    {
        this.weight = weight;
    }

    public float GetWeight()
    {
        return weight;
    }

    public bool IsEquipped()
    {
        return equipped;
    }

    public void SetEquipped(bool equipped)
    {
        this.equipped = equipped;
    }

    /// <summary>
    /// The module is used at that slot index.
    /// </summary>
    public void SetSlotIndex(int slotIndex)
    {
        if (_used != null)
            _used(GetCategory(), slotIndex);
    }

    public void SetLocked(bool locked)
    {
        this.locked = locked;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public bool IsUsable()
    {
        return !locked;
    }

    public void ShowReadyEffect(bool ready)
    {
        readyEffect.SetActive(ready);
    }

    public IItemDescriptor GetDescriptor()
    {
        return descriptor;
    }

    public Material GetNormalMaterial()
    {
        return normalMaterial;
    }

    public Material GetHighlightMaterial()
    {
        return highlightMaterial;
    }

    public GameObject GetIconObject()
    {
        return icon;
    }

    public GameObject GetLabelObject()
    {
        return label;
    }

    public GameObject GetBackgroundObject()
    {
        return background;
    }

    public GameObject GetBadgeObject()
    {
        return badge;
    }
}
