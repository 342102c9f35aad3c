/// <summary>
/// Announces, with the weapon's id, that the weapon is about to fire.
/// </summary>
public interface IShootingComponent
{
    Dispatcher<IShootingComponent, int> shotIsGoingToBeFired { get; }
}
