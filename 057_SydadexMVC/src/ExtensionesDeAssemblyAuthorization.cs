using System.Reflection;
using Microsoft.AspNetCore.Authorization;
using Sydadex.Sql;
using ValmeZo;

namespace Sydadex.MVC
{
    public static class ExtensionesDeAssemblyAuthorization
    {
        /// <summary>
        /// The mode an assembly's AllowAnonymous or Authorize attribute gives its controllers;
        /// None without either.
        /// </summary>
        public static AuthorizationMode AuthorizationMode(this Assembly assembly) =>
            assembly.GetCustomAttribute<AllowAnonymousAttribute>() != null ? ValmeZo.AuthorizationMode.Anonymous
            : assembly.GetCustomAttribute<AuthorizeAttribute>() != null ? ValmeZo.AuthorizationMode.Authenticate
            : ValmeZo.AuthorizationMode.None;
    }
}
