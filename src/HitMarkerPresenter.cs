sealed class HitMarkerPresenter
{
}
