/// <summary>
/// An ion distorter weapon.
/// </summary>
public class IonDistorterShootingNode : WeaponShootingNode
{
}
