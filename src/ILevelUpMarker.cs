using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Asks for the level-up table.
/// </summary>
internal interface ILevelUpMarker : IAnswerOnComplete<List<LevelUpData>>, IServiceRequest
{
}
