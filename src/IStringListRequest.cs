/*
 * Service request, run through Execute, that answers with a string array.
 */
using Svelto.ServiceLayer;

internal interface IStringListRequest : IAnswerOnComplete<string[]>, IServiceRequest
{
    void Execute();
}
