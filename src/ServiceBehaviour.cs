using System;

/// <summary>
/// Describes how a service call fails: the header and body of the error to show, a code, and the
/// exception thrown when there was one. Requests are their own behaviour and hand themselves to
/// the answer's failed callback.
/// </summary>
internal class ServiceBehaviour
{
    public ServiceBehaviour(string errorHeader, string errorBody) : this(errorHeader, errorBody, null, 0)
    {
    }

    public ServiceBehaviour(string errorHeader, string errorBody, int errorCode) : this(errorHeader, errorBody, null, errorCode)
    {
    }

    readonly string _alternativeText;
    readonly int _errorCode;

    public ServiceBehaviour(string errorHeader, string errorBody, string alternativeText, int errorCode)
    {
        this.errorHeader = errorHeader;
        this.errorBody = errorBody;
        _alternativeText = alternativeText;
        _errorCode = errorCode;
    }

    public string errorHeader { get; private set; }
    public string errorBody { get; private set; }
    public Exception exceptionThrown { get; protected set; }
}
