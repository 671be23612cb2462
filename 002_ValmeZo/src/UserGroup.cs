using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A group of a site's own users (and groups).
    /// </summary>
    [SDL("SITE USER GROUP")]
    public class UserGroup : IUserGroup
    {
        public string Name { get; set; }
        public IList<IUserBase> Users { get; set; } = new List<IUserBase>();
        public override string ToString() => Name;
    }
}
