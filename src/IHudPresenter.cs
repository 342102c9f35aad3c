/// <summary>
/// Takes an IHudState through a single Apply call.
/// </summary>
internal interface IHudPresenter
{
    void Apply(IHudState state);
}
