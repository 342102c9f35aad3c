sealed class DamageIndicatorArrowPool
{
}
