/*
 * Plays a pooled spawn effect whenever a player spawn or death event arrives on the event bus.
 * Initialize must run with the effect prefab and sound path before any event, since it
 * preallocates ten copies and the handler uses the prefab name. The handler hides the machine's
 * renderers and places an effect at the root rigidbody's world centre of mass. It starts the
 * effect scaled by machine size, restores the renderers in the completion callback, then posts the
 * sound on the effect object. Listeners are added on injection and removed on framework
 * destruction.
 */
using Fabric;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class MachineSpawnEffect : EngineBase, IWaitForFrameworkDestruction
    {
        #region Dependencies

        [Inject]
        internal EventBus EventBus { private get; set; }

        [Inject]
        internal GameObjectPool ObjectPool { private get; set; }

        #endregion

        void EngineBase.OnDependenciesInjected()
        {
            EventBus.AddPlayerSpawnedListener(SetupSpawningMachineEffect);
            EventBus.AddDeathAction(SetupSpawningMachineEffect);
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            // Removing both listeners stops the bus from calling into this engine after the
            // framework is gone.
            EventBus.RemovePlayerSpawnedListener(SetupSpawningMachineEffect);
            EventBus.RemoveDeathAction(SetupSpawningMachineEffect);
        }

        private void SetupSpawningMachineEffect(PlayerSpawnInfo machinedata)
        {
            // Expects at least one entry in machines; the first machine's rigidbody sets the
            // effect position.
            var rootBody = machinedata.mainEntityComponents.machines[0].rb;
            var effectInfo = machinedata.mainEntityComponents.machineInfo;

            SetRenderersEnabled(false, machinedata.mainEntityComponents.machineRenderers);
            var effect = ObjectPool.Use(m_spawnEffect.name, () => ObjectPool.AddRecycleOnDisableForGameObject(m_spawnEffect, true, true));
            effect.SetActive(true);
            effect.transform.position = rootBody.worldCenterOfMass;

            var spawnEffectController = effect.GetComponent<SpawnEffectController>();
            // Example: a MachineSize of (3,4,0) gives a size of 5.
            var size = effectInfo.MachineSize.magnitude;
            spawnEffectController.StartSpawnEffect(size, () =>
                                                 SetRenderersEnabled(true, machinedata.mainEntityComponents.machineRenderers)
                                                );
            // The sound is posted right after the effect starts, not from the completion callback.
            EventManager.Instance.PostEvent(spawnEffectCompleteSoundEffectEvent, EventAction.PlaySound, null, effect);
        }

        private void SetRenderersEnabled(bool enabled, FasterList<Renderer> renderers)
        {
            for(int i = 0; i < renderers.Count; i++)
            {
                renderers[i].enabled = enabled;
            }
        }

        internal void Initialize(GameObject effect, string eventPath)
        {
            m_spawnEffect                 = effect;
            spawnEffectCompleteSoundEffectEvent = eventPath;
            ObjectPool.Preallocate(m_spawnEffect.name, 10, CreateSpawnEffect);
        }

        private GameObject CreateSpawnEffect()
        {
            return ObjectPool.AddRecycleOnDisableForGameObject(m_spawnEffect, true, true);
        }

        GameObject m_spawnEffect;
        string spawnEffectCompleteSoundEffectEvent;
    }
}
