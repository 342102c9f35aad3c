sealed class BattleArenaLoader
{
    public void Initialise()
    {
    }
}
