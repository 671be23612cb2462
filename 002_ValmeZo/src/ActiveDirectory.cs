using System;
using System.DirectoryServices.AccountManagement;
using System.Linq;

namespace ValmeZo
{
    /// <summary>
    /// The users' groups of the Windows domain (or machine): a user's root group holds the user and
    /// the groups the user belongs to.
    /// </summary>
    public static class ActiveDirectory
    {
        public static ActiveDirectoryGroup CurrentUserRootGroup => GetUserRootGroup(Environment.UserDomainName + "\\" + Environment.UserName);

        public static ActiveDirectoryGroup GetUserRootGroup(string userName)
        {
            var root = new ActiveDirectoryGroup { Name = userName };
            var domain = userName.Contains("\\") ? userName.Split('\\')[0] : Environment.UserDomainName;
            var context = domain.EsIgualA(Environment.MachineName) ? new PrincipalContext(ContextType.Machine) : new PrincipalContext(ContextType.Domain, domain);
            using (context)
            using (var user = UserPrincipal.FindByIdentity(context, userName))
            {
                if (user == null) return root;
                root.Users.Add(new ActiveDirectoryUser { Name = userName, FullName = user.DisplayName, Email = user.EmailAddress });
                foreach (var g in user.GetAuthorizationGroups().OfType<GroupPrincipal>())
                    root.Users.Add(new ActiveDirectoryGroup { Name = g.Context.Name + "\\" + g.SamAccountName, Users = { new ActiveDirectoryUser { Name = userName } } });
            }
            return root;
        }
    }
}
