namespace Common
{
    /// <summary>
    /// The names the server services are registered under.
    /// </summary>
    internal static class ServiceNames
    {
        public const string Rematchmaking = "Rematchmaking";
    }
}
