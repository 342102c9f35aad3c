/// <summary>
/// The power one shot of the weapon costs.
/// </summary>
public interface IWeaponFireCostComponent
{
    float weaponFireCost { get; }
}
