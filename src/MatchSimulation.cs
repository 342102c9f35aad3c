/// <summary>
/// The match's composition root: MainSimulation with the pause menu, whose screen GuiController
/// finds on the legacy root.
/// </summary>
public sealed class MatchSimulation : MainSimulation
{
    protected override void Init()
    {
    }

    public override void SetUpContainerForContext()
    {
        container.BindSelf<PauseMenuController>();
    }

    public override void SetupNetworkContainerForContext()
    {
    }

    public override void SetupTickablesForContext()
    {
    }

    public override void SetUpEntitySystemForContextLegacy()
    {
        enginesRoot.AddComponent(container.Build<PauseMenuController>());
    }

    public override void SetUpEntitySystemForContext()
    {
    }

    public override void BuildClassesForContext()
    {
    }
}
