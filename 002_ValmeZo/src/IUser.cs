using Sydadex.Sql;

namespace ValmeZo
{
    [SDL("USER")]
    public interface IUser : IUserBase
    {
    }
}
