/// <summary>
/// Declares callbacks for overclock level rises and drops, each given the level view.
/// </summary>
internal interface IOverclockListener
{
    void OnLevelUp(Simulation.OverclockLevelView view);
    void OnLevelDown(Simulation.OverclockLevelView view);
}
