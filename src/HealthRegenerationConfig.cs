sealed class HealthRegenerationConfig
{
}
