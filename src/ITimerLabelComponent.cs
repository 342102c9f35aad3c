/// <summary>
/// Declares a timer label set from seconds and visibility, plus calls to play and stop the
/// auto-regen animations.
/// </summary>
internal interface ITimerLabelComponent : Svelto.ES.Legacy.IComponent
{
    void SetTimerLabel(int seconds, bool visible);
    void PlayFirstAutoRegenAnimation();
    void PlaySecondAutoRegenAnimation();
    void StopSecondAutoRegenAnimation();
}
