internal interface IMachineMapProvider
{
}
