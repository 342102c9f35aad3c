/// <summary>
/// Declares the open, close and idle animations a panel can play.
/// </summary>
internal interface IPanelAnimator : Svelto.ES.Legacy.IComponent
{
    void PlayOpenAnimation();
    void PlayCloseAnimation();
    void PlayIdleAnimation();
}
