using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A user: its account name (Name) and full name.
    /// </summary>
    [SDL("USER")]
    public interface IUser : IUserBase
    {
        string FullName { get; set; }
        string Email { get; set; }
    }
}
