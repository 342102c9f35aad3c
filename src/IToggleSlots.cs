/// <summary>
/// Adds or removes callbacks that receive an integer index and a bool.
/// </summary>
internal interface IToggleSlots
{
    void AddToggleListener(System.Action<int, bool> listener);
    void RemoveToggleListener(System.Action<int, bool> listener);
}
