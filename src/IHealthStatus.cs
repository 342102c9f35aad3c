internal interface IHealthStatus
{
}
