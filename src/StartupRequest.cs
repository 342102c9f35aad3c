using System;
using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Joins the world's PlayerIO room with the signed-in client; the room's connection becomes the one
/// the PlayerIO requests go through (NetworkRequest.connection).
/// </summary>
internal class StartupRequest : ServiceBehaviour, IServiceRequest
{
    ServiceAnswer _answer;

    public StartupRequest() : base("World", "JoinRoom")
    {
    }

    public IServiceRequest SetAnswer(ServiceAnswer answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        Client client = AppContext.GetInstance().GetClient();
        if (client == null)
        {
            Fail(new Exception("Not signed in to PlayerIO"));
            return;
        }
        client.Multiplayer.CreateJoinRoom(null, WorldServiceConstants.ROOM_TYPE, true, null, null, OnJoined, error => Fail(error));
    }

    void OnJoined(Connection connection)
    {
        NetworkRequest.connection = connection;
        if (_answer.succeed != null)
            _answer.succeed();
    }

    void Fail(Exception exception)
    {
        exceptionThrown = exception;
        if (_answer.failed != null)
            _answer.failed(this);
    }
}
