/// <summary>
/// Whether a weapon is working.
/// </summary>
public interface IWeaponActiveComponent
{
    bool active { get; }
}
