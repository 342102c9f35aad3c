/*
 * Service request, run through Execute, that answers with a list of RoomSummary items.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface IRoomListRequest : IAnswerOnComplete<IList<RoomSummary>>, IServiceRequest
{
    void Execute();
}
