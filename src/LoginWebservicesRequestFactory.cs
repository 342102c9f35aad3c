using Svelto.ServiceLayer;

/// <summary>
/// Creates the login screen's web service requests, each sent on the service connection that the
/// sign-in opens.
/// </summary>
internal sealed class LoginWebservicesRequestFactory : ServiceRequestFactory
{
}
