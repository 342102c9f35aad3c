/// <summary>
/// A weapon's fire timing: the delay between shots and, per number of live weapons of its item,
/// the multiplier for that delay. timingsLoaded fires when the values arrive.
/// </summary>
public interface IFireTimingComponent
{
    Dispatcher<IFireTimingComponent, IItemDescriptor> timingsLoaded { get; }
    float delayBetweenShots { get; }
    float[] groupFirePeriod { get; }
}
