/// <summary>
/// The weapon that is firing.
/// </summary>
sealed class FiringInfo
{
    public int weaponId;
}
