internal interface IBlockBody
{
}
