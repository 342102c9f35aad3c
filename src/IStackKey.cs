internal interface IStackKey
{
}
