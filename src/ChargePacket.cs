using System.IO;

/// <summary>
/// Wire layout is a 4-byte int followed by a 4-byte float, 8 bytes in all; Deserialize must read in
/// the same order.
/// </summary>
sealed class ChargePacket : SerializableData
{
    public int Level;
    public float Ratio;

    public ChargePacket(int _level, float _ratio)
    {
        Level = _level;
        Ratio = _ratio;
    }

    public ChargePacket(byte[] _bytes) : base(_bytes)
    {

    }
    public override byte[] Serialize()
    {
        using (MemoryStream m = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write(Level);
                writer.Write(Ratio);
                // ToArray is taken before the writer is disposed, which would also close the
                // stream.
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
                Level = reader.ReadInt32();
                Ratio = reader.ReadSingle();
            }
        }
    }
}
