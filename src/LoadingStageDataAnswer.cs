/// <summary>
/// The server's loading-stage info: the current loading sequence and how many there are.
/// </summary>
sealed class LoadingStageDataAnswer
{
    public int currSeqId;
    public int totalSeqCount;
}
