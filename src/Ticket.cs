/// <summary>
/// Ticket pairs a changeable slot index with a fixed Handle; equality, hashing and text form use
/// only the slot index, so tickets with different handles but the same slot compare equal.
/// </summary>
internal sealed class Ticket
{
    private readonly Handle handle;

    private int slotIndex;

    public Ticket(int slotIndex, Handle handle)
    {
        this.slotIndex = slotIndex;
        this.handle = handle;
    }

    public Handle GetHandle()
    {
        return handle;
    }

    public int GetSlotIndex()
    {
        return slotIndex;
    }

    /// <summary>
    /// GetHashCode follows the slot index, so a ticket kept in a hash-based collection must be
    /// taken out before its index changes and added back afterwards.
    /// </summary>
    public void SetSlotIndex(int slotIndex)
    {
        this.slotIndex = slotIndex;
    }

    public override bool Equals(object other)
    {
        if (other is Ticket)
        {
            return IsSameSlot((Ticket)other);
        }
        return false;
    }

    /// <summary>
    /// other must be non-null; Equals screens it with the type test first.
    /// </summary>
    public bool IsSameSlot(Ticket other)
    {
        return other.slotIndex == slotIndex;
    }

    public static bool operator ==(Ticket left, Ticket right)
    {
        // Two null references count as equal here.
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            return false;
        }
        return left.IsSameSlot(right);
    }

    public static bool operator !=(Ticket left, Ticket right)
    {
        return !(left == right);
    }

    public override int GetHashCode()
    {
        return slotIndex.GetHashCode();
    }

    public override string ToString()
    {
        return slotIndex.ToString();
    }
}
