using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A group of users and groups.
    /// </summary>
    [SDL("USER GROUP")]
    public interface IUserGroup : IUserBase
    {
        IList<IUserBase> Users { get; set; }
    }
}
