/// <summary>
/// The match scene's request factory.
/// </summary>
internal sealed class SimulationServiceFactory : ServiceFactoryHost
{
    public SimulationServiceFactory()
    {
        AddRelation<WeaponStatsRequest, LoadWeaponStatsRequest>();
    }
}
