internal interface IMachineStats
{
}
