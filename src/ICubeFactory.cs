internal interface ICubeFactory
{
}
