internal interface ITotalRPEarned
{
}
