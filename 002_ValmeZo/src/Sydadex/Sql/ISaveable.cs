namespace Sydadex.Sql
{
    /// <summary>
    /// A document the application can save: where it is now.
    /// </summary>
    public interface ISaveable
    {
        IFileLocation ActualLocation();
    }
}
