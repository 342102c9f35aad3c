sealed class IonFactory
{
}
