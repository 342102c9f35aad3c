using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// Tells the match that a shot damaged the hit cubes of its target.
/// </summary>
sealed class HitNotifier
{
    [Inject] internal GameEventRegistry MatchEvents { private get; set; }

    public void NotifyHit(HitsData hitsData, TargetType targetType)
    {
        var damagedItems = new FasterList<EquipmentItem>();
        damagedItems.AddRange(hitsData.hits.Keys);
        MatchEvents.NotifyItemsDamaged(hitsData.shooterId, hitsData.targetId, damagedItems);
    }
}
