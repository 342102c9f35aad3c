using Svelto.ServiceLayer;

/// <summary>
/// Logs in to the player's profile.
/// </summary>
internal interface IPlayerProfileRequest : IServiceRequest<string>, IAnswerOnComplete<LoginResult>
{
}
