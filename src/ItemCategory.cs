/// <summary>
/// Weapon categories first, then the three module categories.
/// </summary>
public enum ItemCategory
{
    LaserCannon,
    NanoBeam,
    PlasmaCannon,
    RailGun,
    TeslaRam,
    Aeroflak,
    RocketLauncher,
    Seeker,
    IonDistorter,
    ShieldModule,
    CloakModule,
    TeleportModule
}
