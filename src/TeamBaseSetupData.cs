using UnityEngine;

/// <summary>
/// The team bases of a match: position and rotation per team, the team id given to every
/// base cube, the values handed on to BaseSpawnData (nnn, nnp) and whether beam emitters are
/// attached.
/// </summary>
internal sealed class TeamBaseSetupData
{
    public Vector3[] positions;
    public Quaternion[] rotations;
    public int teamId;
    public float nnn;
    public bool attachBeamEmitters;
    public int nnp;
}
