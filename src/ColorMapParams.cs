/// <summary>
/// Which colour map to fetch: the cloud (region) id ckz and the slot index cla.
/// </summary>
internal sealed class ColorMapParams
{
    public ColorMapParams(string cloudId, uint index)
    {
        ckz = cloudId;
        cla = index;
    }

    public string ckz { get; private set; }
    public uint cla { get; private set; }
}
