// Stand-in for the sign-in web service's client (RoboAuthService). It keeps the accounts the host or
// a test registers, accepts their name and password and refuses a wrong password. An accepted
// sign-in answers as the service does, with a new token for the game servers, which they check
// with IsIssuedToken. A name it does not know may be an older PlayerIO account: the sign-in asks
// for its migration, which takes the password hash the game gathers once PlayerIO accepted it.
using System;
using System.Collections.Generic;

public static class RoboAuthService
{
    static readonly Dictionary<string, string> _passwordHashes = new Dictionary<string, string>();
    static readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
    static readonly HashSet<string> _steamLinked = new HashSet<string>();
    static string _migrating;

    public static void Register(string username, string password)
    {
        _passwordHashes[username] = BCrypt.Net.BCrypt.HashPassword(password, 4);
    }

    /// <summary>
    /// Whether the token is the one the last sign-in of that account was given.
    /// </summary>
    public static bool IsIssuedToken(string username, string token)
    {
        string issued;
        return username != null && _tokens.TryGetValue(username, out issued) && issued == token;
    }

    public static void Reset()
    {
        _passwordHashes.Clear();
        _tokens.Clear();
        _steamLinked.Clear();
        _migrating = null;
    }

    public static void Authenticate(string username, string password, Action<Dictionary<string, object>> onAuthenticated,
        Action onMigrationNeeded, Action<Exception> onError)
    {
        if (!_passwordHashes.ContainsKey(username))
        {
            _migrating = username;
            onMigrationNeeded();
            return;
        }
        if (!Accepts(username, password))
        {
            onError(new Exception("Wrong user name or password"));
            return;
        }
        string token = Guid.NewGuid().ToString("N");
        _tokens[username] = token;
        onAuthenticated(new Dictionary<string, object>
        {
            { "username", username },
            { "userData", token },
            { "moderator", false },
            { "permissions", new List<object>() },
            { "steamId", null },
            { "playerIO", new Dictionary<string, object> { { "userId", username }, { "authToken", token } } }
        });
    }

    /// <summary>
    /// Makes the account that asked for migration sign in with the password of that hash.
    /// </summary>
    public static void Migrate(string gameId, string passwordHash, Action onMigrated)
    {
        if (_migrating != null)
            _passwordHashes[_migrating] = passwordHash;
        _migrating = null;
        onMigrated();
    }

    public static void LinkSteam(string username, string password, Action onLinked, Action onAlreadyLinked, Action<Exception> onError)
    {
        if (!Accepts(username, password))
            onError(new Exception("Wrong user name or password"));
        else if (_steamLinked.Add(username))
            onLinked();
        else
            onAlreadyLinked();
    }

    static bool Accepts(string username, string password)
    {
        string hash;
        return _passwordHashes.TryGetValue(username, out hash) && BCrypt.Net.BCrypt.Verify(password, hash);
    }
}
