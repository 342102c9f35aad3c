/*
 * Holds two per-entity uint maps keyed by entity index, plus a revision number, and packs them
 * into bytes and back. Serialize writes a one-byte count, then for each primary entry a one-byte
 * key, the primary value and the secondary value under that key, and finally the revision as a
 * four-byte int. Deserialize reads the same layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

internal sealed class SyncStateSnapshot : SerializableData
{
    private Dictionary<int, uint> primary;
    private Dictionary<int, uint> secondary;
    private int revision;
    public SyncStateSnapshot(Dictionary<int, uint> secondary, Dictionary<int, uint> primary, int revision)
    {
        SetSecondary(secondary);
        SetPrimary(primary);
        SetRevision(revision);
    }

    public SyncStateSnapshot(byte[] v) : base(v)
    {
    }


    public override byte[] Serialize()
    {

        using (var m = new MemoryStream())
        {
            using (var writer = new BinaryWriter(m))
            {
                // The count and keys are cast to byte, so only up to 255 entries and keys 0 to 255
                // keep their values.
                writer.Write((byte)GetPrimary().Count);
                foreach (var n in GetPrimary())
                {
                    writer.Write((byte)n.Key);
                    writer.Write(n.Value);
                    // Secondary must hold every primary key, or this lookup throws. Example:
                    // primary {3: 10}, secondary {3: 7}, revision 2 gives 1 + 1 + 4 + 4 + 4 = 14
                    // bytes.
                    writer.Write(GetSecondary()[n.Key]);
                }

                writer.Write(GetRevision());

                return m.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] v)
    {
        // Fresh maps stop earlier contents from mixing in; a repeated key in the data makes Add
        // throw.
        SetPrimary(new Dictionary<int, uint>());
        SetSecondary(new Dictionary<int, uint>());

        using (var m = new MemoryStream(v))
        {
            using (var reader = new BinaryReader(m))
            {
                var count = reader.ReadByte();
                for (var i = 0; i < count; i++)
                {
                    var entityIndex = reader.ReadByte();
                    var frame = reader.ReadUInt32();
                    var ready = reader.ReadUInt32();
                    GetPrimary().Add(entityIndex, frame);
                    GetSecondary().Add(entityIndex, ready);
                }

                SetRevision(reader.ReadInt32());
            }
        }

    }

    public Dictionary<int, uint> GetPrimary()
    {
        return primary;
    }

    private void SetPrimary(Dictionary<int, uint> primary)
    {
        this.primary = primary;
    }

    public Dictionary<int, uint> GetSecondary()
    {
        return secondary;
    }
    private void SetSecondary(Dictionary<int, uint> secondary)
    {
        this.secondary = secondary;
    }

    public int GetRevision()
    {
        return this.revision;
    }

    private void SetRevision(int revision)
    {
        this.revision = revision;
    }
}
