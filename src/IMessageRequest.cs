using Svelto.ServiceLayer;

/// <summary>
/// Asks for the match state.
/// </summary>
internal interface IMessageRequest : IAnswerOnComplete<MatchState>, IServiceRequest
{
}
