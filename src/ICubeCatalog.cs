/// <summary>
/// The catalog of cube types.
/// </summary>
public interface ICubeCatalog
{
}
