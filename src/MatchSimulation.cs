/// <summary>
/// The match's composition root: MainSimulation as it is, with nothing to add in its hooks.
/// </summary>
public sealed class MatchSimulation : MainSimulation
{
    protected override void Init()
    {
    }

    public override void SetUpContainerForContext()
    {
    }

    public override void SetupNetworkContainerForContext()
    {
    }

    public override void SetupTickablesForContext()
    {
    }

    public override void SetUpEntitySystemForContextLegacy()
    {
    }

    public override void SetUpEntitySystemForContext()
    {
    }

    public override void BuildClassesForContext()
    {
    }
}
