/// <summary>
/// Holds the weapon order it was last given; empty until then.
/// </summary>
sealed class WeaponOrderProvider : IWeaponOrderProvider
{
    WeaponOrder _weaponOrder = new WeaponOrder(new int[0]);

    public void SetWeaponOrder(WeaponOrder weaponOrder)
    {
        _weaponOrder = weaponOrder;
    }

    public WeaponOrder GetSpawnSortedItems()
    {
        return _weaponOrder;
    }
}
