using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A file location whose text can be read (a catalog or a report definition).
    /// </summary>
    public interface IReadableFileLocation : IFileLocation
    {
        string ReadAllText();

        bool IsSameLocation(IReadableFileLocation other);
    }
}
