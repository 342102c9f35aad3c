using System.Collections.Generic;

namespace Authentication
{
    /// <summary>
    /// The user the sign-in service accepted. Its user data is the token the game servers
    /// authenticate it with.
    /// </summary>
    internal sealed class User
    {
        static User _instance;

        User(string authToken)
        {
            AuthToken = authToken;
        }

        public string AuthToken { get; private set; }
        public string Username { get; private set; }

        public static void Initialize(string username, string steamId, string userData, bool isModerator, List<object> permissions)
        {
            _instance = new User(userData);
            _instance.Username = username;
        }

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        public static User Instance()
        {
            return _instance;
        }
    }
}
