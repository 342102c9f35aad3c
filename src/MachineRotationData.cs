/*
 * Packs a machine slot index and two rotation angles into three bytes: the slot as a byte, then
 * each angle compressed with the machine-rotation setting. Deserialize reads the bytes back in the
 * same order. One constructor builds the object from bytes through the base class; the other
 * builds it from values.
 */
using System.IO;

internal sealed class MachineRotationData : SerializableData
{
    public int SlotIndex;
    public float RotationX;
    public float RotationY;

    public MachineRotationData(byte[] data) : base(data)
    {
    }

    public MachineRotationData(int slotIndex, float rotationX, float rotationY)
    {
        SlotIndex = slotIndex;
        RotationX = rotationX;
        RotationY = rotationY;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The byte cast keeps only the low 8 bits, so for example a slot index of 300 is
                // read back as 44.
                writer.Write((byte)SlotIndex);
                writer.Write(DataCompressor.CompressFloatAsByte(RotationX, DataCompressor.CompressionType.MachineRotation));
                writer.Write(DataCompressor.CompressFloatAsByte(RotationY, DataCompressor.CompressionType.MachineRotation));
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                SlotIndex = reader.ReadByte();
                // The reader takes one byte per angle, so each compressed value written above must
                // occupy exactly one byte for the fields to line up.
                RotationX = DataCompressor.DecompressFloatAsByte(reader.ReadByte(), DataCompressor.CompressionType.MachineRotation);
                RotationY = DataCompressor.DecompressFloatAsByte(reader.ReadByte(), DataCompressor.CompressionType.MachineRotation);
            }
        }
    }
}
