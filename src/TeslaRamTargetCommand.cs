using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Deals a tesla ram discharge to a target of its type: the hit is told to the match, then each
/// cube loses its damage.
/// </summary>
abstract class TeslaRamTargetCommand : IInjectableCommand<TeslaRamLaserSignalData>
{
    readonly TargetType _targetType;
    TeslaRamLaserSignalData _signalData;

    [Inject] internal HitNotifier HitNotifier { private get; set; }
    [Inject] internal CubeDamageService DamageService { private get; set; }

    protected TeslaRamTargetCommand(TargetType targetType)
    {
        _targetType = targetType;
    }

    public ICommand Inject(TeslaRamLaserSignalData signalData)
    {
        _signalData = signalData;
        return this;
    }

    public void Execute()
    {
        HitsData hits = _signalData.GetHits();
        HitNotifier.NotifyHit(hits, _targetType);
        DamageService.ApplyDamage(hits.hits, hits.shooterId, hits.itemDescriptor);
    }
}
