namespace Sydadex.Sql
{
    /// <summary>
    /// Something whose hash changes when it changes; caches keep a value while the hash stays.
    /// </summary>
    public interface ISeed
    {
        string Hash();
    }
}
