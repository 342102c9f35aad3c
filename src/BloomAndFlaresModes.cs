/// <summary>
/// Lists three bloom and flares modes: HDROn, HDROff, and Off.
/// </summary>
public enum BloomAndFlaresModes
{
    HDROn,
    HDROff,
    Off
}
