/*
 * Scene component that passes its arrow prefab and warning limit to the injected
 * LockedOnEffectPresenter on Start, which then preallocates that many pooled arrows.
 */
using Svelto.IoC;
using Svelto.Tasks.Enumerators;
using UnityEngine;

namespace Simulation
{
    public class LockedOnEffectData : MonoBehaviour
    {
        public GameObject lockedOnArrows;
        public int        MaximumLockWarnings;

        [Inject]
        internal LockedOnEffectPresenter lockedEffectPresenter { private get; set; }

        private void Start()
        {
            lockedEffectPresenter.SetupArrows(lockedOnArrows, MaximumLockWarnings);
        }
    }
}
