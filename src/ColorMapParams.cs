/// <summary>
/// Which colour map to fetch: the cloud (region) id and the slot index.
/// </summary>
internal sealed class ColorMapParams
{
    public ColorMapParams(string cloudId, uint index)
    {
        CloudId = cloudId;
        Index = index;
    }

    public string CloudId { get; private set; }
    public uint Index { get; private set; }
}
