using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Loads the items' stats from the server and gives each weapon handed to it the time between its
/// shots and its fire cost, telling the weapon once its timings are loaded.
/// </summary>
sealed class WeaponStatsLoader : EngineBase
{
    readonly List<WeaponComponents> _waitingWeapons = new List<WeaponComponents>();
    Dictionary<int, WeaponStatsData> _stats;

    [Inject]
    internal IServiceRequestFactory ServiceRequests { private get; set; }

    void EngineBase.OnDependenciesInjected()
    {
        var request = ServiceRequests.Create<WeaponStatsRequest>();
        request.SetAnswer(new ServiceAnswer<Dictionary<int, WeaponStatsData>>(stats =>
        {
            _stats = stats;
            foreach (WeaponComponents weapon in _waitingWeapons)
                LoadTimings(weapon);
            _waitingWeapons.Clear();
        },
        error =>
        {
            Debug.LogException(error.exceptionThrown ?? new Exception(StringLookup.Get(1839989953)));
            ErrorWindow.ShowStandardErrorWindow(error);
        }));
        request.Execute();
    }

    /// <summary>
    /// The weapon gets its timings now if the stats are in, else when they come.
    /// </summary>
    public void LoadStats(WeaponComponents weapon)
    {
        if (_stats != null)
            LoadTimings(weapon);
        else
            _waitingWeapons.Add(weapon);
    }

    void LoadTimings(WeaponComponents weapon)
    {
        WeaponStatsData stats;
        IItemDescriptor item = weapon.itemDescriptor;
        if (_stats.TryGetValue(ItemDescriptorKey.GenerateKey(item), out stats))
        {
            weapon.delayBetweenShots = stats.cooldownBetweenShots;
            weapon.weaponFireCost = stats.manaCost;
            weapon.timingsLoaded.Dispatch(ref item);
        }
    }
}
