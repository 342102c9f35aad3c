/// <summary>
/// Each raises the weapon id for an effect that follows a shot.
/// </summary>
public interface IAfterEffectsComponent
{
    Dispatcher<IAfterEffectsComponent, int> applyRecoil { get; }
    Dispatcher<IAfterEffectsComponent, int> applyCamShake { get; }
    Dispatcher<IAfterEffectsComponent, int> playMuzzleFlash { get; }
    Dispatcher<IAfterEffectsComponent, int> playFiringSound { get; }
}
