internal interface IDispatchWorldSwitching
{
}
