/// <summary>
/// The HUD's power bar, once the scene holds it.
/// </summary>
sealed class PowerStore
{
    public PowerBar powerBar;
}
