internal interface ITierData
{
}
