/*
 * Service request, run through Execute, that answers with a NetworkStatus.
 */
using Svelto.ServiceLayer;

internal interface IServerRequest : IAnswerOnComplete<NetworkStatus>, IServiceRequest
{
    void Execute();
}
