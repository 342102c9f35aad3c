/// <summary>
/// Lobby room data; slot indices of -1 mean none selected.
/// </summary>
sealed class LobbyState : RoomStateBase
{
    string _roomName;
    bool _isPrivate;
    bool _isReady;
    PlayerSlot[] _slots;
    int _selectedSlot = -1;
    int _targetSlot = -1;

    public string GetRoomName()
    {
        return _roomName;
    }

    public void SetRoomName(string roomName)
    {
        _roomName = roomName;
    }

    public bool GetIsPrivate()
    {
        return _isPrivate;
    }

    public void SetIsPrivate(bool isPrivate)
    {
        _isPrivate = isPrivate;
    }

    public bool GetIsReady()
    {
        return _isReady;
    }

    public void SetIsReady(bool isReady)
    {
        _isReady = isReady;
    }

    public PlayerSlot[] GetSlots()
    {
        return _slots;
    }

    public void SetSlots(PlayerSlot[] slots)
    {
        _slots = slots;
    }

    public int GetSelectedSlot()
    {
        return _selectedSlot;
    }

    public void SetSelectedSlot(int selectedSlot)
    {
        _selectedSlot = selectedSlot;
    }

    public int GetTargetSlot()
    {
        return _targetSlot;
    }

    public void SetTargetSlot(int targetSlot)
    {
        _targetSlot = targetSlot;
    }

    public override SlotState GetKey()
    {
        // Always returns the default key.
        return default(SlotState);
    }
}
