/// <summary>
/// The game's Fabric audio events; AudioFabricEvent.Name gives the event name to post.
/// </summary>
internal enum AudioFabricGameEvents
{
    UIButtonHover,
    UIButtonSelect,
    UIMenuOpen,
    UIMenuClosed,
    TeamBaseUnderAttack,
    WeaponSwitch_Laser,
    WeaponSwitch_Nano,
    WeaponSwitch_Plasma,
    WeaponSwitch_Rail,
    WeaponSwitch_Tesla,
    WeaponSwitch_AeroFlak,
    WeaponSwitch_RocketLauncher,
    WeaponSwitch_Seeker,
    WeaponSwitch_IonDistorter,
    MachineSpawn
}
