using UnityEngine;

/// <summary>
/// A grid coordinate of three bytes. Arithmetic wraps within 0..255, so adding a byte-wrapped
/// negative offset moves back.
/// </summary>
public struct Byte3
{
    public byte x;
    public byte y;
    public byte z;

    public Byte3(byte x, byte y, byte z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Each component is rounded to the nearest whole number, then wrapped into a byte.
    /// </summary>
    public Byte3(Vector3 vector)
    {
        x = unchecked((byte)Mathf.RoundToInt(vector.x));
        y = unchecked((byte)Mathf.RoundToInt(vector.y));
        z = unchecked((byte)Mathf.RoundToInt(vector.z));
    }

    /// <summary>
    /// x in the low byte, then y, then z, so every coordinate has its own key.
    /// </summary>
    public static uint GridKey(byte x, byte y, byte z)
    {
        return (uint)x | ((uint)y << 8) | ((uint)z << 16);
    }

    public uint GridKey()
    {
        return GridKey(x, y, z);
    }

    public static Byte3 operator +(Byte3 a, Byte3 b)
    {
        return new Byte3(unchecked((byte)(a.x + b.x)), unchecked((byte)(a.y + b.y)), unchecked((byte)(a.z + b.z)));
    }

    public static Byte3 operator -(Byte3 a, Byte3 b)
    {
        return new Byte3(unchecked((byte)(a.x - b.x)), unchecked((byte)(a.y - b.y)), unchecked((byte)(a.z - b.z)));
    }

    public static bool operator ==(Byte3 a, Byte3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Byte3 a, Byte3 b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is Byte3 && this == (Byte3)obj;
    }

    public override int GetHashCode()
    {
        return (int)GridKey();
    }
}
