/// <summary>
/// Whether the match HUD is in its stats state.
/// </summary>
internal sealed class HudController
{
    bool _hudState;

    public void SetHudState(bool hudState)
    {
        _hudState = hudState;
    }
}
