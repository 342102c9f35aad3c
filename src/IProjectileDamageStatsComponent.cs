/// <summary>
/// The damage one hit of a weapon deals.
/// </summary>
public interface IProjectileDamageStatsComponent
{
    int damage { get; }
}
