/// <summary>
/// Opens a hold on the player's session, connecting the session on first use.
/// </summary>
internal sealed class SessionFactory
{
    public SessionHandle Create()
    {
        return new SessionHandle(SessionService.GetInstance().GetSession());
    }
}
