internal sealed class ListAnswerData
{
}
