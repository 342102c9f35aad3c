/*
 * Declares a chat room connection. It covers lifecycle callbacks, joining and leaving rooms,
 * channel messages, whispers, commands, muting, reporting, friend requests, and checks on
 * connection and authentication. Many operations report exceptions through an onError callback
 * instead of returning a result.
 */
using System;

internal interface IRoomConnection
{
    void OnConnected(Action callback);
    void OnDisconnected(Action callback);
    void OnReconnecting(Action callback);
    void OnReconnected(Action callback);
    void JoinRoom(string roomName, Action<Exception> onError);
    void SendChannelMessage(ServiceTask.ServiceTaskKind kind, string message, Action<Exception> onError, int channel);
    /// <summary>
    /// A whisper reports success, a failure with a ChatReasonCode, and an exception, each through
    /// its own callback.
    /// </summary>
    void SendWhisper(ServiceTask.ServiceTaskKind kind, string receiver, string message, Action onSuccess, Action<ChatReasonCode> onFailed, Action<Exception> onError, bool notify);
    void SendCommand(string command, string target, string argument, Action onSuccess, Action<Exception> onError);
    void Connect(Action<Exception> onError);
    void MuteUser(string userName, Action<Exception> onError);
    void SendFriendRequest(string userName, IRequestDispatcher dispatcher);
    /// <summary>
    /// Leaves only the named room, and takes no error callback.
    /// </summary>
    void LeaveRoom(string roomName);
    /// <summary>
    /// Leaves every room joined on the connection.
    /// </summary>
    void Leave(Action<Exception> onError);
    void ReportUser(NotificationKind kind, string userName, Action<Exception> onError, string reason, bool notify, int count);
    bool IsConnected();
    bool IsAuthenticated();
    /// <summary>
    /// Disconnect reports completion through a plain callback, not an error callback.
    /// </summary>
    void Disconnect(Action onDisconnected);
}
