namespace NetworkEvents
{
    /// <summary>
    /// The events sent to the game server through NetworkEventSender.
    /// </summary>
    internal enum NetworkEvent
    {
        FireWeaponEffect,
        MultipleFireMisses,
        RequestSpawnPoint,
        ValidateGameGuid,
        BroadcastActivateReadyEffect,
        BroadcastInvisible,
        BroadcastVisible,
        BroadcastOpenShield,
        RequestTeleport,
        LockOn
    }
}
