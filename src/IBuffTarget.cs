/// <summary>
/// Takes a PlayerBuffsData through ApplyBuffs and reports an integer buff count.
/// </summary>
internal interface IBuffTarget
{
    void ApplyBuffs(PlayerBuffsData buffs);
    int GetBuffCount();
}
