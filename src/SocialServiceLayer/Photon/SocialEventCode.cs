namespace SocialServiceLayer.Photon
{
    /// <summary>
    /// The codes of the events the session's server sends.
    /// </summary>
    internal enum SocialEventCode : byte
    {
        PlatoonMemberStatusChanged = 1,
        SlotReady,
        LoginError,
        RecordSelected,
        ReconnectFailed
    }
}
