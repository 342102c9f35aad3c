/// <summary>
/// The optimizations a scene turns on for objects that are not visible on screen.
/// </summary>
public sealed class OptimizationsOnVisibilitySettings
{
}
