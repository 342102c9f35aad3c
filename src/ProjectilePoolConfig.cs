sealed class ProjectilePoolConfig
{
}
