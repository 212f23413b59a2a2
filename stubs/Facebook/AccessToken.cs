// Stand-in for the Facebook SDK (Facebook.Unity): the access token of the local player that the
// SPFacebook stand-in signed in, gone with an engine reset (a new install).
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        static AccessToken()
        {
            StandIn.Engine.Resetting += () => CurrentAccessToken = null;
        }

        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }
}
