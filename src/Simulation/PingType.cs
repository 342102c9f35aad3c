/*
 * Declares an enum in the Simulation namespace with no named values.
 */
namespace Simulation
{
    internal enum PingType
    {
    }
}
