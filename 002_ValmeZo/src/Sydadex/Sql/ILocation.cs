namespace Sydadex.Sql
{
    /// <summary>
    /// Where a file or folder is: Localizator is its path (local or of a server).
    /// </summary>
    public interface ILocation
    {
        string Localizator { get; set; }
    }
}
