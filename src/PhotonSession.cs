/// <summary>
/// The player's session: the lobby client it runs on (made by SessionService on first use and
/// dropped by rematchmaking, so the next use joins anew) and the status of the player's platoon.
/// </summary>
internal static class PhotonSession
{
    public static PhotonLobbyClient connection;
    public static NetworkStatus platoon = new NetworkStatus(false);
}
