/*
 * Writes Value as one byte and reads one byte back into Value.
 */
using System.IO;

sealed class ByteMessage : SerializableData
{
	public int Value;

	public ByteMessage(byte[] data) : base(data)
	{

	}

	public ByteMessage(int value)
	{
		Value = value;
	}

	public override byte[] Serialize()
	{
		var stream = new MemoryStream();
		using (var writer = new BinaryWriter(stream))
		{
			// The cast keeps only the low eight bits, so 300 is written as 44.
			writer.Write((byte)Value);
			return stream.ToArray();
		}
	}

	public override void Deserialize(byte[] data)
	{
		var stream = new MemoryStream(data);
		using (var reader = new BinaryReader(stream))
		{
			Value = reader.ReadByte();
		}
	}
}
