using Sydadex.Sql;

namespace ValmeZo
{
    [SDL("ACTIVE DIRECTORY USER")]
    public class ActiveDirectoryUser : IUser
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public override string ToString() => Name;
    }
}
