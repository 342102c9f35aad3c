using System.IO;

/// <summary>
/// Message holding a single byte on the wire.
/// </summary>
class ByteValueMessage : SerializableData
{
    public int ByteValue;

    public ByteValueMessage()
    {
    }

    public ByteValueMessage(byte[] data)
        : base(data)
    {
    }

    public void SetByteValue(int value)
    {
        ByteValue = value;
    }

    public override byte[] Serialize()
    {
        using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
        using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memStream))
        {
            // Only the low 8 bits are written; for example, 300 is sent as 44 and negative values
            // wrap.
            writer.Write((byte)ByteValue);

            return memStream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (System.IO.MemoryStream memStream = new System.IO.MemoryStream(data))
        using (System.IO.BinaryReader reader = new System.IO.BinaryReader(memStream))
        {
            // Reading back always gives a value from 0 to 255, and empty data throws
            // EndOfStreamException.
            ByteValue = reader.ReadByte();
        }
    }
}
