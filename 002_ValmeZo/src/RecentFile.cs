using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A file the user opened lately.
    /// </summary>
    public class RecentFile
    {
    }
}
