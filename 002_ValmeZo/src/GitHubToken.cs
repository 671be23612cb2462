using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A token for a GitHub repository.
    /// </summary>
    [SDL("GITHUB TOKEN")]
    public class GitHubToken : IGitHubToken
    {
        public string UserName { get; set; }
        public string Token { get; set; }
    }
}
