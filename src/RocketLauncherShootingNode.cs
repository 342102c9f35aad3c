/// <summary>
/// A rocket launcher weapon.
/// </summary>
public class RocketLauncherShootingNode : WeaponShootingNode
{
}
