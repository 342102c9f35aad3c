using UnityEngine;

/// <summary>
/// One cube of a saved machine: its cube type, grid position, rotation index and paint index.
/// A rotation index is one of the 24 ways a cube can sit in the grid: index / 4 picks the
/// direction its top faces, index % 4 the quarter turn about it.
/// </summary>
public sealed class MachineBlockData
{
    public uint cubeType;
    public Byte3 gridPosition;
    public byte rotationIndex;
    public byte paintIndex;

    static readonly Quaternion[] Rotations = BuildRotations();

    /// <summary>
    /// The rotation index nearest to the rotation.
    /// </summary>
    public static int GetNearestRotationIndex(Quaternion rotation)
    {
        int nearest = 0;
        for (int i = 1; i < Rotations.Length; i++)
        {
            if (Quaternion.Angle(rotation, Rotations[i]) < Quaternion.Angle(rotation, Rotations[nearest]))
            {
                nearest = i;
            }
        }
        return nearest;
    }

    /// <summary>
    /// The rotation of a rotation index.
    /// </summary>
    public static Quaternion GetRotation(int rotationIndex)
    {
        return Rotations[rotationIndex];
    }

    static Quaternion[] BuildRotations()
    {
        Quaternion[] tops =
        {
            Quaternion.identity, Quaternion.Euler(180f, 0f, 0f), Quaternion.Euler(90f, 0f, 0f),
            Quaternion.Euler(-90f, 0f, 0f), Quaternion.Euler(0f, 0f, -90f), Quaternion.Euler(0f, 0f, 90f)
        };
        var rotations = new Quaternion[tops.Length * 4];
        for (int i = 0; i < rotations.Length; i++)
        {
            rotations[i] = tops[i / 4] * Quaternion.Euler(0f, 90f * (i % 4), 0f);
        }
        return rotations;
    }
}
