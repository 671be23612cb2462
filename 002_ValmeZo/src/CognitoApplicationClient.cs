using System;
using Newtonsoft.Json.Linq;

namespace ValmeZo
{
    /// <summary>
    /// Plain stand-in for the sign-in service's application client (the hosted identity service
    /// and its signing keys can't be had here): a token is valid when its access token is a JSON
    /// web token whose expiry ("exp") has not passed. Signatures are not checked.
    /// </summary>
    public class CognitoApplicationClient
    {
        public bool IsValid(WebToken token)
        {
            var payload = token?.AccessToken.JwtWebTokenPayload();
            if (payload == null || !payload.TryGetValue("exp", out JToken exp)) return false;
            return DateTimeOffset.FromUnixTimeSeconds((long)exp) > DateTimeOffset.UtcNow;
        }
    }
}
