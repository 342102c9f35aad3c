/// <summary>
/// Declares something that can turn a shield on and off and reports whether it is an enemy.
/// </summary>
internal interface IShieldable
{
    bool isEnemy { get; }
    void EnableShield(bool enable);
}
