/*
 * Declares a unit's stats: level and its maximum, experience, damage, range and cooldown. It also
 * keeps per-target records of damage, hit count, threat and distance. Targets are added, removed,
 * cleared or reset one at a time, and each per-target value has its own setter.
 */
using System.Collections.Generic;
using UnityEngine;

internal interface IUnitStatsComponent : Svelto.ES.Legacy.IComponent
{
    int GetMaxLevel();
    int GetExperience();
    int GetLevel();
    float GetDamage();
    float GetRange();
    float GetCooldown();
    /// <summary>
    /// Each of these dictionaries is keyed by the target's GameObject, so it holds at most one
    /// entry per target object.
    /// </summary>
    Dictionary<GameObject, float> GetDamageByTarget();
    Dictionary<GameObject, int> GetHitCountByTarget();
    Dictionary<GameObject, float> GetThreatByTarget();
    Dictionary<GameObject, float> GetDistanceByTarget();
    void SetLevel(int level);
    void SetExperience(int experience);
    void SetDamage(float damage);
    void SetRange(float range);
    void SetCooldown(float cooldown);
    void AddTarget(GameObject target);
    void RemoveTarget(GameObject target);
    void ClearTarget(GameObject target);
    void ResetTarget(GameObject target);
    void SetDamageForTarget(GameObject target, float damage);
    void SetHitCountForTarget(GameObject target, int hitCount);
    void SetThreatForTarget(GameObject target, float threat);
    void SetDistanceForTarget(GameObject target, float distance);
}
