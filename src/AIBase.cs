/// <summary>
/// What the AI players of a room share: token counts them, each taking one as it joins the room and
/// giving it back as it leaves.
/// </summary>
static class AIBase
{
    public static int token { get; private set; }

    public static void TakeToken()
    {
        token++;
    }

    public static void ReturnToken()
    {
        token--;
    }
}
