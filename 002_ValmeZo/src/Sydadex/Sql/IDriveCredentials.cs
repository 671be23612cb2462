namespace Sydadex.Sql
{
    /// <summary>
    /// Credentials of a remote drive (a bucket, a repository).
    /// </summary>
    public interface IDriveCredentials
    {
    }
}
