/// <summary>
/// Who owns a weapon: the owning player, the machine it sits on, and whether that is the local
/// player.
/// </summary>
public interface IWeaponOwnerComponent
{
    int ownerId { get; }
    int machineId { get; }
    bool weaponOwnedByMe { get; }
    bool ownedByAi { get; }
    bool isEnemy { get; }
}
