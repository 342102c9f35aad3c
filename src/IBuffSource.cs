/*
 * Stores cubes and buffs per player id, registers IBuffTarget listeners and reports a multiplier
 * and a bonus for each player.
 */
using Svelto.DataStructures;

internal interface IBuffSource
{
    void AddCubes(FasterList<EquipmentItem> cubes, int playerId);
    void SetBuffs(int playerId, PlayerBuffsData buffs);
    void AddBuffListener(IBuffTarget target);
    float GetBuffMultiplier(int playerId);
    float GetBuffBonus(int playerId);
}
