using System.Collections.Generic;

/// <summary>
/// One cube of a machine: its grid position, health, tint, team and the connection cells it owns.
/// </summary>
public sealed class EquipmentItem
{
    public Byte3 gridPosition;
    public int health;
    public int maxHealth;
    public Byte3 tint;

    /// <summary>
    /// The team the cube belongs to, in both fields (see SpawnTeamBasesCommand.AssignTeam).
    /// </summary>
    public int tol;
    public int tom;

    /// <summary>
    /// The grid coordinates of the cube's connection cells.
    /// </summary>
    public readonly List<Byte3> connectionCells = new List<Byte3>();

    /// <summary>
    /// The cube's rotation index (see MachineBlockData).
    /// </summary>
    public byte rotationIndex;

    /// <summary>
    /// The cube's paint index.
    /// </summary>
    public byte paintIndex;

    public CubeInfo cubeInfo;

    /// <summary>
    /// A cube with no health left counts as empty.
    /// </summary>
    public bool IsEmpty()
    {
        return health <= 0;
    }

    public CubeInfo GetCubeInfo()
    {
        return cubeInfo;
    }
}
