using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A file a Sydadex server publishes (a report or a catalog).
    /// </summary>
    public interface IFileDefinition
    {
        /// <summary>
        /// The file's identifier (the same file keeps it when it is moved or renamed).
        /// </summary>
        string Guid { get; }
        string Name { get; }
        IFileLocation Location { get; }
    }
}
