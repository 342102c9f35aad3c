/*
 * Declares an empty class in the Simulation namespace with no members.
 */
namespace Simulation
{
    internal sealed class OverclockLevelView
    {
    }
}
