// Stand-in for the Steam wrapper: no Steam client runs beside this program, so Steam is never
// enabled.
public sealed class SteamAPI
{
    static readonly SteamAPI _instance = new SteamAPI();

    public static SteamAPI Instance()
    {
        return _instance;
    }

    public bool SteamEnabled()
    {
        return false;
    }
}
