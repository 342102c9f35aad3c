sealed class HealthStatus : IHealthStatus
{
}
