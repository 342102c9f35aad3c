using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// A Photon request that sends its operation code with no parameters; its answer gets the T that
/// ParseResponse reads from the reply.
/// </summary>
internal abstract class PhotonQueryRequest<T> : PhotonRequestBase<T>, IAnswerOnComplete<T>
{
    protected PhotonQueryRequest(string errorHeader, string errorBody, int errorCode) : base(errorHeader, errorBody, errorCode)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<T> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        var request = new ExitGames.Client.Photon.OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        request.OperationCode = GetOperationCode();
        return request;
    }
}
