/// <summary>
/// Controls the transforms of the cubes. The interface declares no member, and CubeViewResolver,
/// which takes it, calls none.
/// </summary>
public sealed class TransformController : ITransformController
{
}
