/// <summary>
/// The values both team bases spawn with; tnl is the team id given to every base cube.
/// </summary>
internal sealed class BaseSpawnData
{
    public int tnl;
    public float tnm;
    public float tnn;
    public int tno;
}
