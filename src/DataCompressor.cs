using UnityEngine;

/// <summary>
/// Packs floats, vectors and rotations into 16-bit or 8-bit steps over the range of their
/// compression type. Positions are clamped to the range; rotations are angles in degrees and wrap
/// into it, and come back in [-180, 180). Quaternions travel as their three Euler angles.
/// </summary>
internal static class DataCompressor
{
    public enum CompressionType
    {
        MachinePosition,
        MachineRotation
    }

    public sealed class V3Compressed
    {
        public short x;
        public short y;
        public short z;
    }

    public sealed class Q3Compressed
    {
        public short x;
        public short y;
        public short z;
    }

    const float MaxPosition = 2048f;
    const float MaxAngle = 180f;

    public static short CompressFloat(float value, CompressionType type)
    {
        return (short)Mathf.RoundToInt(ToUnit(value, type) * short.MaxValue);
    }

    public static float DecompressFloat(short value, CompressionType type)
    {
        return FromUnit((float)value / short.MaxValue, type);
    }

    public static byte CompressFloatAsByte(float value, CompressionType type)
    {
        return (byte)Mathf.RoundToInt((ToUnit(value, type) + 1f) * 0.5f * byte.MaxValue);
    }

    public static float DecompressFloatAsByte(byte value, CompressionType type)
    {
        return FromUnit((float)value / byte.MaxValue * 2f - 1f, type);
    }

    public static V3Compressed CompressVector3(Vector3 value, CompressionType type)
    {
        V3Compressed compressed = new V3Compressed();
        compressed.x = CompressFloat(value.x, type);
        compressed.y = CompressFloat(value.y, type);
        compressed.z = CompressFloat(value.z, type);
        return compressed;
    }

    public static Vector3 DecompressVector3(V3Compressed value, CompressionType type)
    {
        return new Vector3(DecompressFloat(value.x, type), DecompressFloat(value.y, type), DecompressFloat(value.z, type));
    }

    public static Q3Compressed CompressQuaternion(Quaternion value, CompressionType type)
    {
        Vector3 angles = value.eulerAngles;
        Q3Compressed compressed = new Q3Compressed();
        compressed.x = CompressFloat(angles.x, type);
        compressed.y = CompressFloat(angles.y, type);
        compressed.z = CompressFloat(angles.z, type);
        return compressed;
    }

    public static Quaternion DecompressQuaternion(Q3Compressed value, CompressionType type)
    {
        return Quaternion.Euler(DecompressFloat(value.x, type), DecompressFloat(value.y, type), DecompressFloat(value.z, type));
    }

    /// <summary>
    /// Maps a value of the type's range onto [-1, 1].
    /// </summary>
    static float ToUnit(float value, CompressionType type)
    {
        if (type == CompressionType.MachineRotation)
        {
            float wrapped = (value + MaxAngle) % (2f * MaxAngle);
            if (wrapped < 0f)
                wrapped += 2f * MaxAngle;
            return (wrapped - MaxAngle) / MaxAngle;
        }
        return Mathf.Clamp(value, -MaxPosition, MaxPosition) / MaxPosition;
    }

    static float FromUnit(float unit, CompressionType type)
    {
        return unit * (type == CompressionType.MachineRotation ? MaxAngle : MaxPosition);
    }
}
