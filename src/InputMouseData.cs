internal sealed class InputMouseData
{
}
