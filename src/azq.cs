abstract class azq
{
}
