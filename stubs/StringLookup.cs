// Stand-in for the game's hidden string table. The strings stay hidden: each lookup answers the
// number it was asked for, as text. Nothing is decoded.
public static class StringLookup
{
    public static string Get(int id)
    {
        return id.ToString();
    }
}
