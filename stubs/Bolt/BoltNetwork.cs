// Stand-in for Photon Bolt's network state: the connection to the game server, if the host made
// one, with the ping it set (in seconds).
public static class BoltNetwork
{
    public static BoltConnection server { get; set; }
}

public sealed class BoltConnection
{
    public float PingNetwork { get; set; }
}
