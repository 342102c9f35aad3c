/*
 * Runs one batch of hits: if the injected hit data has any hits, it notifies listeners of player
 * hits and then applies damage to the hit cubes. Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ApplyHitsCommand : IInjectableCommand<object>
{
    /// <summary>
    /// Set by Inject and read by Execute; carries the hit list, the shooter id and the item
    /// descriptor.
    /// </summary>
    HitsData _hitsData;

    [Inject] internal CubeDamageService DamageService { private get; set; }
    [Inject] internal PlayerIdRegistry PlayerIdRegistry { private get; set; }
    [Inject] public HitNotifier PlayerNotifier { private get; set; }

    public ICommand Inject(object data)
    {
        _hitsData = data as HitsData;
        return this;
    }

    public void Execute()
    {
        if (_hitsData.hits.Count > 0)
        {
            PlayerNotifier.NotifyHit(_hitsData, TargetType.Player);
            DamageService.ApplyDamage(_hitsData.hits, _hitsData.shooterId, _hitsData.itemDescriptor);
        }
    }
}
