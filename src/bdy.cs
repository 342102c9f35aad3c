sealed class bdy
{
}
