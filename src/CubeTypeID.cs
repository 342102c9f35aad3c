/// <summary>
/// Identifies a cube type. Two ids are equal when their numbers are.
/// </summary>
public sealed class CubeTypeID
{
    readonly uint _id;

    public CubeTypeID(uint id)
    {
        _id = id;
    }

    public static bool operator ==(CubeTypeID a, CubeTypeID b)
    {
        if ((object)a == null || (object)b == null)
            return (object)a == (object)b;
        return a._id == b._id;
    }

    public static bool operator !=(CubeTypeID a, CubeTypeID b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return this == obj as CubeTypeID;
    }

    public override int GetHashCode()
    {
        return (int)_id;
    }
}
