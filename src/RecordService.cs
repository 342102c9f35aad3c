/// <summary>
/// Keeps the record the session selected.
/// </summary>
internal sealed class RecordService
{
    uint _selectedRecord;

    public void SelectRecord(uint recordId)
    {
        _selectedRecord = recordId;
    }

    public uint GetSelectedRecord()
    {
        return _selectedRecord;
    }
}
