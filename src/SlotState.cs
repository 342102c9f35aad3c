/// <summary>
/// An empty struct with no fields, so every value is alike.
/// </summary>
struct SlotState
{
}
