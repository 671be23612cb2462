namespace ValmeZo
{
    /// <summary>
    /// A file a Sydadex server publishes (a report or a catalog).
    /// </summary>
    public interface IFileDefinition
    {
    }
}
