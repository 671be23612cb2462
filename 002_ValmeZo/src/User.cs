using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A user of a site's own accounts.
    /// </summary>
    [SDL("SITE USER")]
    public class User : IUser
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public override string ToString() => Name;
    }
}
