/*
 * Most members simply store and return counts, flags, and motion and combat figures in private
 * fields for other code to read back. Position, rotation and scale pass straight through to the
 * transform. Only a few setters act on the scene. SetVisible switches every child renderer and,
 * when hiding, marks the shield removed and notifies the destroyed listeners. SetInteractableState
 * switches every child collider. SetShieldScale resizes the transform. SetActive and
 * SetNodeAsVisible switch the whole GameObject.
 */
using System;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A shield of a player's module slot. Once in play it flies to its target and opens there, or
    /// opens at once when its module is used; it then shrinks and is hidden at the end of its
    /// lifetime, which its destroyed listeners hear about. Its data (owner, slot, target, animation
    /// length) is set on the prefab or by whoever puts it in play.
    /// </summary>
    public sealed class ShieldEntity : MonoBehaviour, MatchEvents
    {
        /// <summary>
        /// These are public fields so that the prefab or the code spawning the shield can set them;
        /// the getters below only read them.
        /// </summary>
        public int playerId;
        public int slotIndex;
        public Vector3 target;
        public float animationDurationLimit;

        Action<int, int, int> _sizeChanged;
        Action<int, int, int> _destroyed;
        /// <summary>
        /// Set on every hide and never cleared in this class, so hasBeenRemoved stays true even
        /// after a later SetVisible(true).
        /// </summary>
        bool _removed;
        /// <summary>
        /// No setter checks these three against each other, so the count can fall outside the
        /// min-to-max range. Clear resets the count to the minimum: with a minimum of 2 and a count
        /// of 5, Clear gives 2.
        /// </summary>
        int _count;
        int _minCount;
        int _maxCount;
        bool _visible;
        bool _locked;
        /// <summary>
        /// SetDirty can set it either way; Refresh only clears it.
        /// </summary>
        bool _dirty;
        bool _blocked;
        bool _unavailable;
        bool _playing;
        float _speed;
        float _acceleration;
        float _turnRate;
        float _healthRatio;
        float _energy;
        float _shield;
        float _startTime;
        /// <summary>
        /// GetEndTime returns exactly what SetShieldLifetime stored: with a start time of 10 and a
        /// lifetime of 3, it gives 3.
        /// </summary>
        float _lifetime;
        float _depth;

        /// <summary>
        /// Delegates combine, so adding the same listener twice makes it fire twice, and one
        /// removal takes off one copy.
        /// </summary>
        public void AddOnSizeChanged(Action<int, int, int> listener)
        {
            _sizeChanged += listener;
        }

        public void RemoveOnSizeChanged(Action<int, int, int> listener)
        {
            _sizeChanged -= listener;
        }

        public int GetCount()
        {
            return _count;
        }

        public int GetMaxCount()
        {
            return _maxCount;
        }

        public void SetCount(int count)
        {
            _count = count;
        }

        public void SetMaxCount(int maxCount)
        {
            _maxCount = maxCount;
        }

        public void SetMinCount(int minCount)
        {
            _minCount = minCount;
        }

        public int GetMinCount()
        {
            return _minCount;
        }

        /// <summary>
        /// Position and rotation are set in world space and scale is set in local space, all
        /// directly on this object's transform.
        /// </summary>
        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public void SetScale(Vector3 scale)
        {
            transform.localScale = scale;
        }

        public Vector3 GetScale()
        {
            return transform.localScale;
        }

        public void SetRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        public Quaternion GetRotation()
        {
            return transform.rotation;
        }

        public void Clear()
        {
            _count = _minCount;
        }

        public void Refresh()
        {
            _dirty = false;
        }

        /// <summary>
        /// Shows or hides the shield's renderers; once hidden it is removed, so the destroyed
        /// listeners get its owner, its slot and 0.
        /// </summary>
        public void SetVisible(bool visible)
        {
            _visible = visible;
            // Passing true includes renderers on inactive children, so a child that is switched
            // off still has its renderer set for when it is reactivated.
            foreach (Renderer shieldRenderer in GetComponentsInChildren<Renderer>(true))
            {
                shieldRenderer.enabled = visible;
            }
            // Each call with false sets _removed and tells the listeners again, so hiding twice
            // notifies twice.
            if (!visible)
            {
                _removed = true;
                if (_destroyed != null)
                {
                    _destroyed(playerId, slotIndex, 0);
                }
            }
        }

        public bool IsVisible()
        {
            return _visible;
        }

        public void SetActive(bool active)
        {
            // Switches the whole GameObject and leaves the renderers, _visible and _removed
            // untouched. IsActive reads activeSelf, so a shield under an inactive parent can still
            // report true.
            gameObject.SetActive(active);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        public bool IsLocked()
        {
            return _locked;
        }

        public void SetLocked(bool locked)
        {
            _locked = locked;
        }

        public bool IsDirty()
        {
            return _dirty;
        }

        public void SetDirty(bool dirty)
        {
            _dirty = dirty;
        }

        public float GetSpeed()
        {
            return _speed;
        }

        public void SetSpeed(float speed)
        {
            _speed = speed;
        }

        public bool IsBlocked()
        {
            return _blocked;
        }

        public void SetBlocked(bool blocked)
        {
            _blocked = blocked;
        }

        public float GetAcceleration()
        {
            return _acceleration;
        }

        public void SetAcceleration(float acceleration)
        {
            _acceleration = acceleration;
        }

        public float GetTurnRate()
        {
            return _turnRate;
        }

        public void SetTurnRate(float turnRate)
        {
            _turnRate = turnRate;
        }

        public void SetHealthRatio(float healthRatio)
        {
            _healthRatio = healthRatio;
        }

        public float GetHealthRatio()
        {
            return _healthRatio;
        }

        public void SetEnergy(float energy)
        {
            _energy = energy;
        }

        public float GetEnergy()
        {
            return _energy;
        }

        public float GetShield()
        {
            return _shield;
        }

        public void SetShield(float shield)
        {
            _shield = shield;
        }

        public bool available()
        {
            // A new shield is available until SetShieldAsUnavailable(true) is called.
            return !_unavailable;
        }

        public void SetShieldAsUnavailable(bool unavailable)
        {
            _unavailable = unavailable;
        }

        public Vector3 targetPos()
        {
            return target;
        }

        public int GetPlayerID()
        {
            return playerId;
        }

        public int GetSlotIndex()
        {
            return slotIndex;
        }

        public void SetStartTime(float startTime)
        {
            _startTime = startTime;
        }

        public float GetStartTime()
        {
            return _startTime;
        }

        public void SetShieldLifetime(float lifetime)
        {
            _lifetime = lifetime;
        }

        public float GetEndTime()
        {
            return _lifetime;
        }

        public float GetAnimationDurationLimit()
        {
            return animationDurationLimit;
        }

        /// <summary>
        /// How far the shield has faded, from 0 (whole) to 1.
        /// </summary>
        public void SetShieldDepth(float depth)
        {
            _depth = depth;
        }

        /// <summary>
        /// How far the shield has shrunk, from 0 (full size) to 1.
        /// </summary>
        public void SetShieldScale(float scale)
        {
            // Scales uniformly from one, not from the prefab's own scale: 0.25 gives (0.75, 0.75,
            // 0.75), 1 gives zero size, and values above 1 give a negative, mirrored scale.
            transform.localScale = Vector3.one * (1f - scale);
        }

        public void SetPlayState(bool playing)
        {
            _playing = playing;
        }

        /// <summary>
        /// An open shield is not interactable: its colliders are off.
        /// </summary>
        public void SetInteractableState(bool interactable)
        {
            // Includes colliders on inactive children, as SetVisible does with renderers; the
            // state set here does not depend on visibility.
            foreach (Collider shieldCollider in GetComponentsInChildren<Collider>(true))
            {
                shieldCollider.enabled = interactable;
            }
        }

        public bool hasBeenRemoved()
        {
            return _removed;
        }

        public void SetNodeAsVisible(bool visible)
        {
            // Behaves exactly like SetActive: it switches the GameObject and does not notify the
            // destroyed listeners.
            SetActive(visible);
        }

        public void AddDestroyedListener(Action<int, int, int> listener)
        {
            _destroyed += listener;
        }

        public void RemoveDestroyedListener(Action<int, int, int> listener)
        {
            // Removing a listener that was never added leaves the delegate unchanged.
            _destroyed -= listener;
        }
    }
}
