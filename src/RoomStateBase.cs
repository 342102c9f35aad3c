/// <summary>
/// An abstract base whose subclasses each return a SlotState as their key.
/// </summary>
abstract class RoomStateBase
{
    public abstract SlotState GetKey();
}
