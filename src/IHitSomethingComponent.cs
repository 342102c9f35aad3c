/// <summary>
/// Tells a weapon's effects what its shot hit: any enemy target, and team bases and fusion towers
/// besides.
/// </summary>
public interface IHitSomethingComponent
{
    Dispatcher<IHitSomethingComponent, HitInfo> hitEnemy { get; }
    Dispatcher<IHitSomethingComponent, HitInfo> hitProtonium { get; }
}
