sealed class CubeFactory : ICubeFactory
{
}
