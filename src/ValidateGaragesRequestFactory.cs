using Svelto.ServiceLayer;

/// <summary>
/// Creates the request that validates the player's garages.
/// </summary>
internal sealed class ValidateGaragesRequestFactory : ServiceRequestFactory
{
}
