using Svelto.ES;

/// <summary>
/// Registers a HardwareHealthStatusNode built from this GameObject's components.
/// </summary>
public sealed class HardwareHealthStatusNodeHolder : UnityNodeHolder<HardwareHealthStatusNode>
{
}
