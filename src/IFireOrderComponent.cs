/// <summary>
/// Tells a weapon, with its id, that it is the next one of its machine to fire.
/// </summary>
public interface IFireOrderComponent
{
    Dispatcher<IFireOrderComponent, int> nextElegibleWeaponToFire { get; }
}
