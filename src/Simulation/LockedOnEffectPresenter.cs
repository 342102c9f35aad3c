/*
 * Shows one arrow per player currently locking onto the local machine, up to a set maximum.
 * SetupArrows must run first: it stores the arrow prefab and the limit and preallocates that many
 * pooled copies. Each ApplyLockOnEffectFromPlayer call takes the current targeting player ids as
 * dictionary keys, disables arrows for ids that are gone, then adds arrows for new ids while slots
 * remain. Arrows are parented to the local player's rigidbody, and every tick they turn toward the
 * locking player's rigidbody, cached in m_rbs under the same key as the arrow.
 */
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
    public class LockedOnEffectPresenter : EngineBase, ITickable, ITickableBase
    {
        public LockedOnEffectPresenter()
        {
            // The factory reads m_lockOnArrow only when invoked, so it works only after
            // SetupArrows has stored the prefab.
            m_createParentedEffect = () => PoolService.AddRecycleOnDisableForGameObject(m_lockOnArrow, true, true);
        }

        #region Dependencies

        [Inject]
        internal GameObjectPool PoolService { get; set; }

        [Inject]
        internal PlayerIdRegistry TargetIds { get; set; }

        [Inject]
        internal ITargetLookup LocalPlayerIds { get; set; }

        [Inject]
        internal RigidbodyRegistry Rigidbodies { get; set; }

        #endregion

        /// <summary>
        /// Tick and ApplyLockOnEffectFromPlayer both use these dictionaries, so both depend on
        /// injection having completed.
        /// </summary>
        void EngineBase.OnDependenciesInjected()
        {
            m_lockedOnArrows = new Dictionary<int, GameObject>();
            m_rbs            = new Dictionary<int, Rigidbody>();
        }

        void ITickable.Tick(float deltaSec)
        {
            // Skips the per-frame orientation work when no arrow is live.
            if(m_lockedOnArrows.Count > 0)
                OrientEffects();
        }

        #region Lock On Arrow Initialization
        internal void SetupArrows(GameObject arrow, int maxArrows)
        {
            m_lockOnArrow  = arrow;
            m_maxArrows    = maxArrows;
            m_playerIDs    = new FasterList<int>(m_maxArrows);
            CreateEffects();
        }

        /// <summary>
        /// Only the keys of targetingPlayers are read; the values are ignored.
        /// </summary>
        public void ApplyLockOnEffectFromPlayer(Dictionary<int, int> targetingPlayers)
        {
            RemoveOldEffects(targetingPlayers);
            // Stale arrows are removed first so their slots can be reused. Example: max 2, arrows
            // for A and B, new keys A, B, C: nothing is removed, the count equals 2, and C gets no
            // arrow.
            if(m_lockedOnArrows.Count == m_maxArrows)
                return;

            foreach(var player in targetingPlayers.Keys)
            {
                // Players already shown keep their arrow; once the limit is hit, remaining new
                // keys get none, in dictionary enumeration order.
                if(!m_lockedOnArrows.ContainsKey(player) && m_lockedOnArrows.Count < m_maxArrows)
                    m_lockedOnArrows[player] = CreateLiveArrow(player);
            }
        }
        #endregion

        #region Privates
        /// <summary>
        /// Stale ids go into m_playerIDs first because removing from m_lockedOnArrows while
        /// enumerating its keys would invalidate the enumerator.
        /// </summary>
        private void RemoveOldEffects(Dictionary<int, int> targetingPlayers)
        {
            m_playerIDs.Clear();
            foreach(var player in m_lockedOnArrows.Keys)
            {
                if(!targetingPlayers.ContainsKey(player))
                    m_playerIDs.Add(player);
            }

            foreach(var player in m_playerIDs)
            {
                GameObject goToDisable = m_lockedOnArrows[player];
                goToDisable.SetActive(false);
                m_lockedOnArrows.Remove(player);
                // The rigidbody cache is pruned along with the arrow, so OrientEffects never looks
                // up an m_rbs key that is missing.
                m_rbs.Remove(player);
            }
        }

        private void CreateEffects()
        {
            //create the GameobjectPool, so that when we have more than 1 enemy locking us, the effects are ready to go
            PoolService.Preallocate(m_lockOnArrow.name, m_maxArrows, m_createParentedEffect);
        }

        private GameObject CreateLiveArrow(int playerID)
        {
            GameObject effect = PoolService.Use(m_lockOnArrow.name, m_createParentedEffect);
            var targetingType = TargetType.Player;
            // The parent comes from the soldier id computed from the local target id, so the arrow
            // rides on the local machine.
            int localIndex  = TargetIds.CalculateSoldierId(targetingType, LocalPlayerIds.GetLocalTargetId());
            var parent      = Rigidbodies.GetRigidbody(targetingType, localIndex);

            effect.transform.parent        = parent.transform;
            // Rigidbody.centerOfMass is in the body's local space, so this puts the arrow at the
            // parent's centre of mass.
            effect.transform.localPosition = parent.centerOfMass;

            TargetType lockedOnType   = TargetType.Player;
            int        lockedOnIndex  = TargetIds.CalculateSoldierId(lockedOnType, playerID);
            // The target's rigidbody is cached so each tick can read its current worldCenterOfMass
            // without another registry lookup.
            m_rbs[playerID]               = Rigidbodies.GetRigidbody(lockedOnType, lockedOnIndex);
            Vector3 lockedOnMachinePos = m_rbs[playerID].worldCenterOfMass;
            effect.transform.LookAt(lockedOnMachinePos, Vector3.up);
            effect.SetActive(true);

            return effect;
        }

        private void OrientEffects()
        {
            foreach(var entry in m_lockedOnArrows)
            {
                var          lockedOnEffect = m_lockedOnArrows[entry.Key];
                Vector3 targetPosition = m_rbs[entry.Key].worldCenterOfMass;
                // Aims first with camera-right as the up hint; if the resulting forward is nearly
                // parallel to that hint (|dot| above 0.9, about 26 degrees), LookAt would give an
                // unstable roll, so it re-aims with camera-up.
                lockedOnEffect.transform.LookAt(targetPosition, Camera.main.transform.right);
                var dot   = Vector3.Dot(lockedOnEffect.transform.forward, Camera.main.transform.right);
                var dotAbs = Mathf.Abs(dot);
                if(dotAbs > m_threshHold)
                {
                    lockedOnEffect.transform.LookAt(targetPosition, Camera.main.transform.up);
                }
            }
        }

        private readonly Func<GameObject> m_createParentedEffect;
        private float m_threshHold = 0.9f;
        private Dictionary<int, GameObject> m_lockedOnArrows;
        private Dictionary<int, Rigidbody> m_rbs;
        private FasterList<int>        m_playerIDs;
        private int                    m_maxArrows;
        private GameObject             m_lockOnArrow;
        #endregion
    }
}
