/// <summary>
/// Raises the weapon id when the weapon is destroyed or enabled again.
/// </summary>
public interface IWeaponHealthStatusComponent
{
    Dispatcher<IWeaponHealthStatusComponent, int> weaponDestroyed { get; }
    Dispatcher<IWeaponHealthStatusComponent, int> weaponEnabled { get; }
}
