/// <summary>
/// One cell a sweep through a machine grid found occupied.
/// </summary>
struct HitResult
{
    public ShieldSweepCollector.HitData hitData;
}
