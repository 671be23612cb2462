using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A group of the directory (or a group of the users of a site) with its members.
    /// </summary>
    [SDL("ACTIVE DIRECTORY GROUP")]
    public class ActiveDirectoryGroup : IUserGroup
    {
        public string Name { get; set; }
        public ActiveDirectoryGroupType GroupType { get; set; } = ActiveDirectoryGroupType.Group;
        public IList<IUserBase> Users { get; set; } = new List<IUserBase>();

        /// <summary>
        /// The names of the groups (this one and those inside it) the user is a member of.
        /// </summary>
        public IEnumerable<string> GroupsOf(string userName) =>
            Users.OfType<ActiveDirectoryGroup>().SelectMany(g => g.GroupsOf(userName))
                .Concat(Users.Any(u => !(u is IUserGroup) && u.Name.EsIgualA(userName)) || Users.OfType<ActiveDirectoryGroup>().Any(g => ((IUserGroup)g).Contains(userName)) ? new[] { Name } : new string[0])
                .Distinct().ToList();

        public override string ToString() => Name;
    }
}
