/*
 * Pairs a cube's grid location, stored as a Byte3, with its rotation.
 */
using UnityEngine;

public struct CubePlacedData
{
    public Byte3 gridLocation;
    public Quaternion rotation;
}
