using ValmeZo;

namespace Sydadex.MVC
{
    /// <summary>
    /// The user a request was authenticated as.
    /// </summary>
    public class AuthenticatedUser
    {
        public string UserName { get; set; }

        /// <summary>
        /// The options the user's queries are parsed with.
        /// </summary>
        public ParseOptions DefaultParseOptions() => new ParseOptions();
    }
}
