/// <summary>
/// Controls the transforms of the cubes.
/// </summary>
public interface ITransformController
{
}
