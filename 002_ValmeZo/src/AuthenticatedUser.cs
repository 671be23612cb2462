using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The user a request (or a check) was authenticated as, how, and the groups the user is in
    /// (its root group). Its effective authorization is the first one in a list that names the
    /// user or one of the user's groups ("*" names everybody).
    /// </summary>
    public class AuthenticatedUser
    {
        public SydadexAuthenticationMode Mode { get; set; }
        public string UserName { get; set; }
        public ActiveDirectoryGroup RootGroup { get; set; }

        public AuthenticatedUser() { }

        public AuthenticatedUser(SydadexAuthenticationMode mode, string userName, ActiveDirectoryGroup rootGroup)
        {
            Mode = mode;
            UserName = userName;
            RootGroup = rootGroup;
        }

        /// <summary>
        /// The options the user's queries are parsed with.
        /// </summary>
        public ParseOptions DefaultParseOptions() => new ParseOptions();

        bool Names(IAuthorization a) =>
            a.UserName == "*" || a.UserName.EsIgualA(UserName) || ((IUserGroup)RootGroup).Contains(a.UserName);

        public IAuthorization AutorizacionEfectiva(IEnumerable<IAuthorization> authorizations) =>
            authorizations.EmptyIfNull().FirstOrDefault(Names);

        /// <summary>
        /// The user's authorization in a folder: by the authorization file it holds, else by its
        /// parent's; null when none names the user.
        /// </summary>
        public IAuthorization AutorizacionEfectiva(IDirectoryLocation folder)
        {
            for (var dir = folder == null || folder.Localizator.IsNullOrEmpty() ? null : new DirectoryInfo(folder.Localizator); dir != null; dir = dir.Parent)
            {
                var file = new DirectoryLocation(dir.FullName).Combine(AuthorizationFile.Name);
                if (file.Exists()) return AutorizacionEfectiva(file.ReadHeaderProperty<List<IAuthorization>>(AuthorizationFile.Header));
            }
            return null;
        }
    }
}
