/// <summary>
/// A aeroflak weapon.
/// </summary>
public class AeroflakWeaponShootingNode : WeaponShootingNode
{
}
