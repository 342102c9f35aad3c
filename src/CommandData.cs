/// <summary>
/// Names the voyage a command acts on.
/// </summary>
internal sealed class CommandData
{
    public int ID;
}
