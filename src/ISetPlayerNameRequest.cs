using Svelto.ServiceLayer;

/// <summary>
/// Renames a player and answers the new name.
/// </summary>
internal interface ISetPlayerNameRequest : IServiceRequest<PlayerNameData>, IAnswerOnComplete<string>
{
}
