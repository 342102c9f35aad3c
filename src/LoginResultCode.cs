/// <summary>
/// Three login outcomes, numbered 0 to 2 in declaration order.
/// </summary>
internal enum LoginResultCode
{
    DuplicateLogin,
    GameReady,
    ErrorJoiningQueue,
}
