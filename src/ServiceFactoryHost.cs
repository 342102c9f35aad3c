using Svelto.ServiceLayer;

/// <summary>
/// The scene's request factory, under the name its bindings use; it is the IServiceRequestFactory
/// the requesters inject.
/// </summary>
internal abstract class ServiceFactoryHost : ServiceRequestFactory
{
}
