using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The reports a Sydadex server publishes.
    /// </summary>
    public class ReportDefinition
    {
    }
}
