/// <summary>
/// Tells apart the two console kinds, depot and tech tree.
/// </summary>
public enum ConsoleType
{
    Depot,
    TechTree
}
