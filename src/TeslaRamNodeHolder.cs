using Svelto.ES;

/// <summary>
/// Registers a TeslaRamNode built from this GameObject's components.
/// </summary>
public sealed class TeslaRamNodeHolder : UnityNodeHolder<TeslaRamNode>
{
}
