using System;
using UnityEngine;

/// <summary>
/// Remove with the same delegate passed to Add; a new lambda is a different delegate.
/// </summary>
internal interface MatchEvents
{
    void AddOnSizeChanged(Action<int, int, int> listener);
    void RemoveOnSizeChanged(Action<int, int, int> listener);
    int GetCount();
    int GetMaxCount();
    /// <summary>
    /// Min, count and max are set in separate calls, and nothing in this contract keeps min ≤ count
    /// ≤ max between them.
    /// </summary>
    void SetCount(int count);
    void SetMaxCount(int maxCount);
    void SetMinCount(int minCount);
    int GetMinCount();
    /// <summary>
    /// Position, scale and rotation are structs, so getters return copies and changes need the
    /// matching setter.
    /// </summary>
    void SetPosition(Vector3 position);
    Vector3 GetPosition();
    void SetScale(Vector3 scale);
    Vector3 GetScale();
    void SetRotation(Quaternion rotation);
    Quaternion GetRotation();
    void Clear();
    void Refresh();
    void SetVisible(bool visible);
    bool IsVisible();
    void SetActive(bool active);
    bool IsActive();
    bool IsLocked();
    void SetLocked(bool locked);
    bool IsDirty();
    void SetDirty(bool dirty);
    float GetSpeed();
    void SetSpeed(float speed);
    bool IsBlocked();
    void SetBlocked(bool blocked);
    float GetAcceleration();
    void SetAcceleration(float acceleration);
    float GetTurnRate();
    void SetTurnRate(float turnRate);
    void SetHealthRatio(float healthRatio);
    float GetHealthRatio();
    void SetEnergy(float energy);
    float GetEnergy();
    float GetShield();
    void SetShield(float shield);
    /// <summary>
    /// A shield is available until it opens; it flies toward targetPos meanwhile.
    /// </summary>
    bool available();
    void SetShieldAsUnavailable(bool unavailable);
    Vector3 targetPos();
    int GetPlayerID();
    int GetSlotIndex();
    /// <summary>
    /// Times are in seconds: the start is when the shield opened, the end (its lifetime) and the
    /// animation limit count from the start.
    /// </summary>
    void SetStartTime(float startTime);
    float GetStartTime();
    void SetShieldLifetime(float lifetime);
    float GetEndTime();
    float GetAnimationDurationLimit();
    void SetShieldDepth(float depth);
    void SetShieldScale(float scale);
    void SetPlayState(bool playing);
    void SetInteractableState(bool interactable);
    /// <summary>
    /// A shield is removed once it has been hidden at the end of its lifetime.
    /// </summary>
    bool hasBeenRemoved();
    /// <summary>
    /// Shows or hides the node itself, where SetVisible shows or hides its renderers.
    /// </summary>
    void SetNodeAsVisible(bool visible);
    /// <summary>
    /// Adds and removes the listeners told, when the shield is removed, its owner, its slot and 0.
    /// </summary>
    void AddDestroyedListener(Action<int, int, int> listener);
    void RemoveDestroyedListener(Action<int, int, int> listener);
}
