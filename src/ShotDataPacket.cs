using System.IO;
using UnityEngine;

/// <summary>
/// Packed shot data: six 16-bit compressed floats then five bytes, 17 bytes in all.
/// </summary>
sealed class ShotDataPacket : SerializableData
{
    public Vector3 origin;
    public Vector3 direction;
    public int damage;
    public int penetration;
    public Byte3 tint;

    public ShotDataPacket()
    {
    }

    public ShotDataPacket(byte[] _bytes) : base(_bytes)
    {
    }

    public void Initialize(Vector3 _origin, Vector3 _direction, int _damage, int _penetration, Byte3 _tint)
    {
        origin = _origin;
        direction = _direction;
        damage = _damage;
        penetration = _penetration;
        tint = _tint;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream m = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write(DataCompressor.CompressFloat(origin.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(origin.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(origin.z, DataCompressor.CompressionType.MachinePosition));
                // Direction uses the same compression as position.
                writer.Write(DataCompressor.CompressFloat(direction.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(direction.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(direction.z, DataCompressor.CompressionType.MachinePosition));
                // Damage and penetration are cut to one byte, so values outside 0..255 wrap, e.g.
                // 300 is sent as 44.
                writer.Write((byte)damage);
                writer.Write((byte)penetration);
                writer.Write(tint.x);
                writer.Write(tint.y);
                writer.Write(tint.z);
                return m.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] _data)
    {
        using (MemoryStream m = new MemoryStream(_data))
        {
            using (BinaryReader reader = new BinaryReader(m))
            {
                // Reads must keep the exact field order and sizes of Serialize.
                origin.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                origin.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                origin.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                direction.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                direction.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                direction.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                damage = reader.ReadByte();
                penetration = reader.ReadByte();
                tint.x = reader.ReadByte();
                tint.y = reader.ReadByte();
                tint.z = reader.ReadByte();
            }
        }
    }
}
