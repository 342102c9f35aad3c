/// <summary>
/// The cooldown shown for the weapon.
/// </summary>
public interface IWeaponCooldownComponent
{
    float weaponCooldown { set; }
}
