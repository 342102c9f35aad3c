/*
 * Defines a plain slot-state record and a transform snapshot that packs position, rotation and a
 * state value into a short byte array. Serialize compresses position and rotation with
 * DataCompressor into three components each and appends the state as one byte. Deserialize reads
 * these back as Int16 values in the same order and decompresses them. Velocity and AngularVelocity
 * are set by the constructors but are never written, so they do not survive a round trip.
 */
using UnityEngine;

internal struct ItemSlotState {
    public bool IsEnabled;
    public int Slot;
    public bool IsLocked;

    public ItemSlotState(bool isEnabled, int slot, bool isLocked) {
        this.IsEnabled = isEnabled;
        this.Slot = slot;
        this.IsLocked = isLocked;
    }
    
}

internal sealed class CompressedTransformSnapshot : SerializableData {
    public Vector3 Position;
    public Quaternion Rotation;
    public int State;
    public Vector3 Velocity;
    public Vector3 AngularVelocity;
    
    public CompressedTransformSnapshot(byte[] bytes) : base(bytes) { }
    
    /// <summary>
    /// The velocity fields default to zero for callers that only know the pose.
    /// </summary>
    public CompressedTransformSnapshot(Vector3 position, Quaternion rotation, int state) {
        this.Position = position;
        this.Rotation = rotation;
        this.State = state;
        this.Velocity = Vector3.zero;
        this.AngularVelocity = Vector3.zero;
    }
    
    public CompressedTransformSnapshot(Vector3 position, Quaternion rotation, int state, Vector3 velocity, Vector3 angularVelocity) {
        this.Position = position;
        this.Rotation = rotation;
        this.State = state;
        this.Velocity = velocity;
        this.AngularVelocity = angularVelocity;
    }

    override public byte[] Serialize()
    {
        using (var stream = new System.IO.MemoryStream())
        using (var writer = new System.IO.BinaryWriter(stream))
        {
            // Both calls use the machine compression types, and Deserialize must use the same
            // types to recover the values.
            DataCompressor.V3Compressed compressedPosition = DataCompressor.CompressVector3(Position, DataCompressor.CompressionType.MachinePosition);
            DataCompressor.Q3Compressed compressedRotation = DataCompressor.CompressQuaternion(Rotation, DataCompressor.CompressionType.MachineRotation);
            writer.Write(compressedPosition.x);
            writer.Write(compressedPosition.y);
            writer.Write(compressedPosition.z);
            writer.Write(compressedRotation.x);
            writer.Write(compressedRotation.y);
            writer.Write(compressedRotation.z);
            // The state is truncated to one byte, so only values 0 to 255 round-trip; 257, for
            // example, comes back as 1.
            writer.Write((byte)State);

            return stream.ToArray();
        }
    }

    override public void Deserialize(byte[] data) {
        using (var stream = new System.IO.MemoryStream(data))
        using (var reader = new System.IO.BinaryReader(stream)) {
            DataCompressor.V3Compressed compressedPosition;
            compressedPosition = new DataCompressor.V3Compressed();
            DataCompressor.Q3Compressed compressedRotation;
            compressedRotation = new DataCompressor.Q3Compressed();

            // Reads must follow the write order in Serialize: position x, y, z, then rotation x,
            // y, z, then the state byte.
            compressedPosition.x = reader.ReadInt16();
            compressedPosition.y = reader.ReadInt16();
            compressedPosition.z = reader.ReadInt16();
            compressedRotation.x = reader.ReadInt16();
            compressedRotation.y = reader.ReadInt16();
            compressedRotation.z = reader.ReadInt16();

            Position = DataCompressor.DecompressVector3(compressedPosition, DataCompressor.CompressionType.MachinePosition);
            Rotation = DataCompressor.DecompressQuaternion(compressedRotation, DataCompressor.CompressionType.MachineRotation);
            State = reader.ReadByte();

        }
    }
}
