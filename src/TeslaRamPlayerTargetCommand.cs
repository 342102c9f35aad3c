using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Deals a tesla ram discharge to a player's machine: the hit is told to the match, then each
/// cube loses its damage.
/// </summary>
sealed class TeslaRamPlayerTargetCommand : IInjectableCommand<TeslaRamLaserSignalData>
{
    TeslaRamLaserSignalData _signalData;

    [Inject] internal HitNotifier HitNotifier { private get; set; }
    [Inject] internal CubeDamageService DamageService { private get; set; }

    public ICommand Inject(TeslaRamLaserSignalData signalData)
    {
        _signalData = signalData;
        return this;
    }

    public void Execute()
    {
        HitsData hits = _signalData.GetHits();
        HitNotifier.NotifyHit(hits, TargetType.Player);
        DamageService.ApplyDamage(hits.hits, hits.shooterId, hits.itemDescriptor);
    }
}
