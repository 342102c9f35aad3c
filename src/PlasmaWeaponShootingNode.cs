/// <summary>
/// A plasma weapon.
/// </summary>
public class PlasmaWeaponShootingNode : WeaponShootingNode
{
}
