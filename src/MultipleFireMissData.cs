using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Where the shots of one multiple fire that hit nothing ended: a count byte, then each point as
/// three compressed 16-bit floats.
/// </summary>
sealed class MultipleFireMissData : SerializableData
{
    public List<Vector3> missPoints = new List<Vector3>();

    public override byte[] Serialize()
    {
        using (MemoryStream m = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write((byte)missPoints.Count);
                foreach (Vector3 point in missPoints)
                {
                    writer.Write(DataCompressor.CompressFloat(point.x, DataCompressor.CompressionType.MachinePosition));
                    writer.Write(DataCompressor.CompressFloat(point.y, DataCompressor.CompressionType.MachinePosition));
                    writer.Write(DataCompressor.CompressFloat(point.z, DataCompressor.CompressionType.MachinePosition));
                }
                return m.ToArray();
            }
        }
    }
}
