using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Sends the item amounts known and answers the balance.
/// </summary>
internal interface IBalanceRequest : IServiceRequest<Dictionary<uint, uint>>, IAnswerOnComplete<BalanceResponse>
{
}
