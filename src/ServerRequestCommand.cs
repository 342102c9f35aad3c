/*
 * Sends a server request built from the data given to Inject. If that data is not a
 * ServerRequestData, Execute throws NullReferenceException.
 */
using Svelto.Command;

internal sealed class ServerRequestCommand : ServerCommandBase, IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private ServerRequestData requestData;

    public ICommand Inject(object data)
    {
        requestData = data as ServerRequestData;
        return this;
    }

    public void Execute()
    {
        SendRequest(requestData.Service, requestData.Method, null, requestData.Parameters, requestData.OnSuccess, requestData.OnFailure, requestData.Timeout);
    }
}
