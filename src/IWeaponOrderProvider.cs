/// <summary>
/// The local player's weapon order, in the order the weapons spawn.
/// </summary>
internal interface IWeaponOrderProvider
{
    WeaponOrder GetSpawnSortedItems();
}
