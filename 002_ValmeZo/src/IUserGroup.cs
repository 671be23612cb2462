using Sydadex.Sql;

namespace ValmeZo
{
    [SDL("USER GROUP")]
    public interface IUserGroup : IUserBase
    {
    }
}
