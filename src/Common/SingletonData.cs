using Simulation.SinglePlayer;

namespace Common
{
    /// <summary>
    /// Data shared by the whole game.
    /// </summary>
    internal sealed class SingletonData
    {
        /// <summary>
        /// How an AI bot drives and shoots.
        /// </summary>
        internal sealed class AIMindData
        {
            public float maxSpeed;
            public float maxTurningSpeed;
            public bool largeMachine;
            public AIShootingInfo shootingInfo;
        }
    }
}
