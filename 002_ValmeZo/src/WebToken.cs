
namespace ValmeZo
{
    /// <summary>
    /// The tokens a request was signed in with: the access token and, optionally, the id token.
    /// </summary>
    public class WebToken
    {
        public string AccessToken { get; }
        public string IdToken { get; }

        public WebToken(string accessToken, string idToken)
        {
            AccessToken = accessToken;
            IdToken = idToken;
        }

        public string SydadexUserName => AccessToken.JwtWebTokenUserName();

        /// <summary>
        /// The token the desktop applications signed in with, when it is still valid.
        /// </summary>
        public static WebToken Current { get; private set; }

        static System.IO.FileInfo File => new System.IO.FileInfo(System.IO.Path.Combine(Config.Directory.FullName, "token"));

        /// <summary>
        /// Reads the stored token ("access|id") and keeps it as Current when the client finds it
        /// valid.
        /// </summary>
        public static void ReadToken(object client)
        {
            Current = null;
            if (!File.Exists) return;
            var parts = System.IO.File.ReadAllText(File.FullName).Trim().Split('|');
            var token = new WebToken(parts[0], parts.Length > 1 ? parts[1] : null);
            if (((CognitoApplicationClient)client).IsValid(token)) Current = token;
        }
    }
}
