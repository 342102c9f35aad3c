namespace Simulation
{
    /// <summary>
    /// Whether the local machine is visible, and which of its cloak modules changed it.
    /// </summary>
    public sealed class CloakStateInfo
    {
        public bool visible;
        public int moduleId;
    }
}
