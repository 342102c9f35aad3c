using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Swaps a player machine's materials once a delay has passed: MakeInvisibleAfter hands each of the machine's
/// materials to an action that turns it into the cloak material, RestoreMaterialsAfter puts the machine's own
/// materials back. A later call for the same machine replaces a swap that is still waiting.
/// </summary>
sealed class MaterialTimerService
{
    readonly Dictionary<int, ITaskRoutine> _timers = new Dictionary<int, ITaskRoutine>();
    readonly Dictionary<Renderer, Material> _ownMaterials = new Dictionary<Renderer, Material>();

    [Inject] internal RigidbodyRegistry Machines { private get; set; }

    public void MakeInvisibleAfter(float delay, int machineId, Action<Material, int> makeInvisible)
    {
        StartTimer(machineId, SwapMaterials(delay, machineId, makeInvisible));
    }

    public void RestoreMaterialsAfter(float delay, int machineId)
    {
        StartTimer(machineId, SwapMaterials(delay, machineId, null));
    }

    void StartTimer(int machineId, IEnumerator swap)
    {
        ITaskRoutine timer;
        if (!_timers.TryGetValue(machineId, out timer))
        {
            timer = TaskRunner.Instance.AllocateNewTask();
            _timers[machineId] = timer;
        }
        timer.SetEnumeratorProvider(() => swap).Start();
    }

    IEnumerator SwapMaterials(float delay, int machineId, Action<Material, int> makeInvisible)
    {
        yield return new WaitForSeconds(delay);

        Rigidbody machine = Machines.GetRigidbody(TargetType.Player, machineId);
        foreach (Renderer renderer in machine.GetComponentsInChildren<Renderer>(true))
        {
            if (makeInvisible != null)
            {
                // The machine's own material is kept the first time, so a second cloak before a
                // decloak still restores the original.
                if (!_ownMaterials.ContainsKey(renderer))
                {
                    _ownMaterials[renderer] = renderer.sharedMaterial;
                }
                makeInvisible(renderer.material, machineId);
            }
            else if (_ownMaterials.ContainsKey(renderer))
            {
                renderer.sharedMaterial = _ownMaterials[renderer];
                _ownMaterials.Remove(renderer);
            }
        }
    }
}
