using System.Linq;

namespace ValmeZo
{
    public static class ExtensionesDeUserGroup
    {
        /// <summary>
        /// Whether the user or group of that name is in the group (or in one of its groups).
        /// </summary>
        public static bool Contains(this IUserGroup group, string name) =>
            group != null && group.Users.EmptyIfNull().Any(u => u.Name.EsIgualA(name) || u is IUserGroup g && g.Contains(name));
    }
}
