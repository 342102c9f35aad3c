/// <summary>
/// The values both team bases spawn with; teamId is the team id given to every base cube.
/// </summary>
internal sealed class BaseSpawnData
{
    public int teamId;
    public float tnm;
    public float tnn;
    public int tno;
}
