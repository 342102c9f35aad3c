/*
 * Returns a projectile to its pool whenever its GameObject is disabled. SetPool and SetScript must
 * both be called first, and which SetPool overload ran decides whether recycling goes by id or by
 * pool name.
 */
using UnityEngine;

namespace Simulation.Weapons.IonDistorter {
    public sealed class IonDistorterProjectileAutoRecycleBehaviour : MonoBehaviour {
        public IonDistorterProjectileAutoRecycleBehaviour() {
        }

        private IonDistorterProjectileObjectPool _pool;
        private IonDistorterProjectileMonoBehaviour _projectileMonoBehaviour;
        private string _poolName;
        /// <summary>
        /// -1 means no id, so OnDisable recycles by pool name instead.
        /// </summary>
        private int _id = -1;

        public void SetPool(IonDistorterProjectileObjectPool pool) {
            SetPool(pool, -1);
        }

        public void SetPool(IonDistorterProjectileObjectPool pool, int id) {
            _pool = pool;
            _id = id;
        }

        /// <summary>
        /// _id is left unchanged, so an id set earlier still takes precedence over this name.
        /// </summary>
        public void SetPool(IonDistorterProjectileObjectPool pool, string poolName) {
            _pool = pool;
            _poolName = poolName;
        }

        public void SetScript(IonDistorterProjectileMonoBehaviour projectileMonoBehaviour) {
            _projectileMonoBehaviour = projectileMonoBehaviour;
        }

        /// <summary>
        /// Unity calls this on deactivation, including when the object is destroyed.
        /// </summary>
        void OnDisable() {
            if (_id != -1) {
                _pool.Recycle(_projectileMonoBehaviour, _id);
            } else {
                _pool.Recycle(_projectileMonoBehaviour, _poolName);
            }
        }
    }
}
