using UnityEngine;

/// <summary>
/// Mutable projectile spawn record, filled by Initialize so one instance can be reused.
/// </summary>
sealed class ProjectileSpawnData
{
    public int Id;
    public Byte3 Slot;
    public Vector3 Position;
    public bool IsActive;
    public bool IsLocal;
    public bool IsFriendly;
    public bool IsDestroyed;
    public bool IsVisible;
    public bool IsStatic;
    public TargetType Target;
    public float Lifetime;

    /// <summary>
    /// Overwrites every field; nothing from an earlier use carries over.
    /// </summary>
    public void Initialize(int id, Byte3 slot, Vector3 position, bool isActive, bool isLocal, bool isFriendly, bool isDestroyed, bool isVisible, bool isStatic, TargetType target, float lifetime)
    {
        Id = id;
        Slot = slot;
        Position = position;
        IsActive = isActive;
        IsLocal = isLocal;
        IsFriendly = isFriendly;
        IsDestroyed = isDestroyed;
        IsVisible = isVisible;
        IsStatic = isStatic;
        Target = target;
        Lifetime = lifetime;
    }
}
