/*
 * Plays a sound when a weapon is selected. It subscribes to weapon selection once dependencies are
 * injected and unsubscribes when the framework is destroyed. The selected item's category picks an
 * audio game event. That event's name is posted to the Fabric event manager as a play-sound
 * action.
 */
using Svelto.Context;
using Svelto.IoC;

internal sealed class WeaponSwitchSoundPlayer : EngineBase, IWaitForFrameworkDestruction
{
    [Inject] internal ItemRegistry ItemEvents { private get; set; }

    void EngineBase.OnDependenciesInjected()
    {
        // Only selection events are heard; weapon-changed events play no sound here.
        ItemEvents.AddWeaponSelectedListener(OnWeaponSwitched);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ItemEvents.RemoveWeaponSelectedListener(OnWeaponSwitched);
    }

    void OnWeaponSwitched(int machineId, IItemDescriptor descriptor)
    {
        AudioFabricGameEvents switchEvent = GetSwitchEvent(descriptor);
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(switchEvent), Fabric.EventAction.PlaySound);
    }

    /// <summary>
    /// Maps each weapon category to its switch sound; nine categories are listed.
    /// </summary>
    AudioFabricGameEvents GetSwitchEvent(IItemDescriptor descriptor)
    {
        switch (descriptor.itemCategory)
        {
            case ItemCategory.LaserCannon:
                return AudioFabricGameEvents.WeaponSwitch_Laser;
            case ItemCategory.NanoBeam:
                return AudioFabricGameEvents.WeaponSwitch_Nano;
            case ItemCategory.PlasmaCannon:
                return AudioFabricGameEvents.WeaponSwitch_Plasma;
            case ItemCategory.RailGun:
                return AudioFabricGameEvents.WeaponSwitch_Rail;
            case ItemCategory.TeslaRam:
                return AudioFabricGameEvents.WeaponSwitch_Tesla;
            case ItemCategory.Aeroflak:
                return AudioFabricGameEvents.WeaponSwitch_AeroFlak;
            case ItemCategory.RocketLauncher:
                return AudioFabricGameEvents.WeaponSwitch_RocketLauncher;
            case ItemCategory.Seeker:
                return AudioFabricGameEvents.WeaponSwitch_Seeker;
            case ItemCategory.IonDistorter:
                return AudioFabricGameEvents.WeaponSwitch_IonDistorter;
            // Any other category falls back to the laser switch sound, so a sound always plays.
            default:
                return AudioFabricGameEvents.WeaponSwitch_Laser;
        }
    }
}
