/// <summary>
/// The values both team bases spawn with; tnl is the health of every base cube.
/// </summary>
internal sealed class BaseSpawnData
{
    public int tnl;
    public float tnm;
    public float tnn;
    public int tno;
}
