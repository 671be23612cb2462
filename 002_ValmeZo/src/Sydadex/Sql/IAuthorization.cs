namespace Sydadex.Sql
{
    /// <summary>
    /// The access a user (or group) has.
    /// </summary>
    [SDL("AUTHORIZATION")]
    public interface IAuthorization
    {
        string UserName { get; set; }
        AccessType Access { get; set; }
    }
}
