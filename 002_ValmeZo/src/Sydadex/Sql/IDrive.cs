namespace Sydadex.Sql
{
    /// <summary>
    /// A remote drive files are read from and written to.
    /// </summary>
    public interface IDrive
    {
    }
}
