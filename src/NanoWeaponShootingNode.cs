/// <summary>
/// A nano beam weapon.
/// </summary>
public class NanoWeaponShootingNode : WeaponShootingNode
{
}
