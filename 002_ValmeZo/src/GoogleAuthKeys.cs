using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The keys of the Google OAuth client a server's sites sign their users in with.
    /// </summary>
    [SDL("GOOGLE AUTH KEYS")]
    public class GoogleAuthKeys
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
