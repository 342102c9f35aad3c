/// <summary>
/// The damage one cube of a target takes.
/// </summary>
sealed class CubeDamage
{
    public int targetId;
    public EquipmentItem cube;
    public int damage;

    public CubeDamage(int targetId, EquipmentItem cube, int damage)
    {
        this.targetId = targetId;
        this.cube = cube;
        this.damage = damage;
    }
}
