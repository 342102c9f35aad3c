namespace Simulation.Hardpoints
{
    /// <summary>
    /// A player added a resource.
    /// </summary>
    internal sealed class AddResourceEventData
    {
        readonly int _creator;

        public AddResourceEventData(int creator)
        {
            _creator = creator;
        }

        public int GetCreator()
        {
            return _creator;
        }
    }
}
