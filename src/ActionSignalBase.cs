abstract class ActionSignalBase
{
}
