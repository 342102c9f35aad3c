// Stand-in for the Easy Anti-Cheat client: it is ready at once and hands out the token of its
// session, made when the session starts, for the web service to validate with IsIssuedToken.
using System;
using System.Linq;

public static class EasyAntiCheatClient
{
    static byte[] _userToken;

    public static void WaitForReady(Action onReady, Action<string> onError)
    {
        if (_userToken == null)
            _userToken = Guid.NewGuid().ToByteArray();
        onReady();
    }

    /// <summary>
    /// Null until the session has started.
    /// </summary>
    public static byte[] GetUserToken()
    {
        return _userToken;
    }

    /// <summary>
    /// Whether the token is the one the session was given.
    /// </summary>
    public static bool IsIssuedToken(byte[] token)
    {
        return token != null && _userToken != null && token.SequenceEqual(_userToken);
    }
}
