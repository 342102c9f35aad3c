/// <summary>
/// How far a weapon reaches.
/// </summary>
public interface IProjectileRangeComponent
{
    float maxRange { get; }
}
