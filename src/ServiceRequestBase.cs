using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Base of the requests sent as Photon operations. Execute sends CreateOperationRequest through
/// sendOperation; a response with return code 0 goes to HandleResponse, then
/// onDeserializedCallback (when the subclass set one) answers. Any other return code, or a send
/// that fails, hands this request with the exception to the answer's failed callback.
/// </summary>
internal abstract class ServiceRequestBase : ServiceBehaviour, IServiceRequest
{
    /// <summary>
    /// Sends an operation on the open server session and calls back with its response, or with the
    /// error when it cannot be sent; set by the session that owns the connection.
    /// </summary>
    internal static Action<ExitGames.Client.Photon.OperationRequest, Action<OperationResponse>, Action<Exception>> sendOperation;

    protected object answer;
    protected Action onDeserializedCallback;

    protected ServiceRequestBase(string errorHeader, string errorBody, int errorCode) : base(errorHeader, errorBody, errorCode)
    {
    }

    protected abstract byte GetOperationCode();

    protected abstract ExitGames.Client.Photon.OperationRequest CreateOperationRequest();

    /// <summary>
    /// Answers a request that returns nothing.
    /// </summary>
    protected virtual void HandleResponse(OperationResponse response)
    {
        ServiceAnswer serviceAnswer = answer as ServiceAnswer;
        if (serviceAnswer != null && serviceAnswer.succeed != null)
            serviceAnswer.succeed();
    }

    public virtual void Execute()
    {
        if (sendOperation == null)
        {
            Fail(new Exception("Not connected to the server: " + errorBody));
            return;
        }
        sendOperation(CreateOperationRequest(), OnResponse, Fail);
    }

    void OnResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            Fail(new Exception(response.DebugMessage));
            return;
        }
        HandleResponse(response);
        if (onDeserializedCallback != null)
            onDeserializedCallback();
    }

    void Fail(Exception exception)
    {
        exceptionThrown = exception;
        ServiceAnswer serviceAnswer = answer as ServiceAnswer;
        if (serviceAnswer != null && serviceAnswer.failed != null)
            serviceAnswer.failed(this);
    }
}
