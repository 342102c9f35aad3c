/*
 * Builds a Photon OperationRequest and then receives either an OperationResponse or an exception.
 */
using ExitGames.Client.Photon;

internal interface IPhotonOperation
{
    void OnResponse(OperationResponse response);
    void OnError(System.Exception exception);
    ExitGames.Client.Photon.OperationRequest BuildRequest();
}
