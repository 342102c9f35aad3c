using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// A Photon request whose response ParseResponse reads into a T, which goes to the answer's
/// succeed callback.
/// </summary>
internal abstract class PhotonRequestBase<T> : ServiceRequestBase
{
    protected PhotonRequestBase(string errorHeader, string errorBody, int errorCode) : base(errorHeader, errorBody, errorCode)
    {
    }

    protected abstract T ParseResponse(OperationResponse response);

    protected override void HandleResponse(OperationResponse response)
    {
        T result = ParseResponse(response);
        IServiceAnswer<T> serviceAnswer = answer as IServiceAnswer<T>;
        if (serviceAnswer != null && serviceAnswer.succeed != null)
            serviceAnswer.succeed(result);
    }
}
