/// <summary>
/// Turns a tesla ram's effect on and off, with the ram's node id.
/// </summary>
public interface ITeslaEffectComponent
{
    Dispatcher<ITeslaEffectComponent, int> teslaEnabled { get; }
    Dispatcher<ITeslaEffectComponent, int> teslaDisabled { get; }
}
