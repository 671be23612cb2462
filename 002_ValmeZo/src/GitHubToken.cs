using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A token for a GitHub repository.
    /// </summary>
    public class GitHubToken
    {
    }
}
