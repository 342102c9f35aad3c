/// <summary>
/// Base for objects stored as bytes. The byte-array constructor passes the bytes to the virtual
/// Deserialize, which does nothing here. Serialize returns one zero byte unless a subclass
/// overrides it.
/// </summary>
class SerializableData
{
    public int dataVersion;

    public SerializableData() { }

    public SerializableData(byte[] binaryObject)
    {
        Deserialize(binaryObject);
    }

    public virtual byte[] Serialize()
    {
        return new byte[1];
    }

    public virtual void Deserialize(byte[] binaryObject)
    {
    }
}
