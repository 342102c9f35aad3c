/*
 * Declares service request interfaces that answer with a uint list, a TimeSpan or ServiceData,
 * each able to clear its cache. Another takes a uint, answers with ListAnswerData, and has a
 * completion hook.
 */
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface IListServiceRequest : IAnswerOnComplete<List<uint>>, IServiceRequest
{
    void ClearCache();
}

internal interface ITimeSpanServiceRequest : IAnswerOnComplete<TimeSpan>, IServiceRequest
{
    void ClearCache();
}

internal interface IDataServiceRequest : IAnswerOnComplete<ServiceData>, IServiceRequest
{
    void ClearCache();
}

internal interface IListAnswerRequest : IServiceRequest<uint>, IAnswerOnComplete<ListAnswerData>, IServiceRequest
{
    void OnRequestComplete();
}
