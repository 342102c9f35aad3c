using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// A call on a lobby client that has joined its room. Send tags the operation with the call's id
/// (parameter 0); the client hands every response that carries an id to its pending calls, and the
/// one with the same id goes back to the sender. A call cancelled by a disconnect fails. It is the
/// tag of the request it sends.
/// </summary>
internal sealed class PendingCall : IRequestTag
{
    static int _lastId;

    readonly PhotonLobbyClient _client;
    readonly int _id;
    Action<OperationResponse> _onResponse;
    Action<Exception> _onError;

    public PendingCall(PhotonLobbyClient client)
    {
        _client = client;
        _id = ++_lastId;
    }

    public void Send(ExitGames.Client.Photon.OperationRequest request, Action<OperationResponse> onResponse, Action<Exception> onError)
    {
        _onResponse = onResponse;
        _onError = onError;
        if (request.Parameters == null)
            request.Parameters = new Dictionary<byte, object>();
        request.Parameters[0] = _id;
        _client.SendOperation(request, onError, false, 0);
    }

    public void OnOperationResponse(OperationResponse response)
    {
        if (_onResponse == null || !_id.Equals(response.Parameters[0]))
            return;
        _client.RemoveCallback(this);
        _onResponse(response);
    }

    public void Cancel()
    {
        if (_onError != null)
            _onError(new Exception("The call was cancelled: the connection closed"));
    }
}
