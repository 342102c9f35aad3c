sealed class HealthStore
{
}
