using UnityEngine;

/// <summary>
/// The team bases of a match: position (nnj) and rotation (nnk) per team, the team id given to
/// every base cube (nnl), the values handed on to BaseSpawnData (nnn, nnp) and whether beam
/// emitters are attached (nno).
/// </summary>
internal sealed class TeamBaseSetupData
{
    public Vector3[] nnj;
    public Quaternion[] nnk;
    public int nnl;
    public float nnn;
    public bool nno;
    public int nnp;
}
