using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A file of a Sydadex server's list.
    /// </summary>
    public class ServerFileDefinition : IFileDefinition
    {
    }
}
