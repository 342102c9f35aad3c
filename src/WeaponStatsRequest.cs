using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Asks for every item's stats, keyed by ItemDescriptorKey.
/// </summary>
internal interface WeaponStatsRequest : IAnswerOnComplete<Dictionary<int, WeaponStatsData>>, IServiceRequest
{
}
