/// <summary>
/// How a lock-on weapon locks: the time to full lock, the time to switch targets, the cone it
/// searches, how long a full lock outlasts losing sight, and whether the target is told of each
/// stage.
/// </summary>
public interface ILockOnTargetingParametersComponent
{
    float lockTime { get; }
    float changeLockTime { get; }
    float lockOnConeDot { get; }
    float fullLockReleaseTime { get; }
    bool isLooseLock { get; }
    bool notifyTargetOfLock { get; }
}
