namespace Simulation.SinglePlayer
{
    /// <summary>
    /// How an AI bot shoots.
    /// </summary>
    internal sealed class AIShootingInfo
    {
    }
}
