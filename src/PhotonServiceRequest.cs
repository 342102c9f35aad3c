/*
 * Photon request for the rematchmaking service that sends an operation carrying only its operation
 * code, with no parameters. When the response arrives, it clears the shared PhotonSession
 * connection before the base class handles the answer.
 */
using Common;
using Svelto.ServiceLayer;
using Svelto.ServiceLayer.Async;
using Utility;
using ExitGames.Client.Photon;
using Simulation;

sealed class PhotonServiceRequest : ServiceRequestBase, IServiceRequest
{
    public PhotonServiceRequest () : base (ServiceNames.Rematchmaking, ServiceNames.Rematchmaking + "Response", 0)
    {
    }

    /// <summary>
    /// Stores the answer and returns the request itself, so the call can be chained.
    /// </summary>
    public IServiceRequest SetAnswer(IServiceAnswer a)
    {
        answer = a;
        return this;
    }
    

    override protected byte GetOperationCode()
    {
        return 20;
    }

    override protected ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest()
        {
            OperationCode = GetOperationCode(),
        };
    }

    override protected void HandleResponse(OperationResponse response)
    {
        PhotonSession.connection = null;
        base.HandleResponse(response);
    }

}
