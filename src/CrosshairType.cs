/// <summary>
/// Lists nine crosshair styles: Normal plus eight other named styles.
/// </summary>
public enum CrosshairType
{
    Normal,
    Plasma,
    Rail,
    NanoBeam,
    Aeroflak,
    Tesla,
    RocketLauncher,
    Seeker,
    IonDistorter
}
