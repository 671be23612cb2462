using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeAuthorizationFolder
    {
        /// <summary>
        /// The folder and its parents, the folder first.
        /// </summary>
        public static IEnumerable<IDirectoryLocation> ParentDirectoriesIncludingMe(this IDirectoryLocation folder)
        {
            for (var f = folder; f != null; f = f.ParentDirectory())
                yield return f;
        }

        /// <summary>
        /// The authorizations the folder's own authorization file gives (none without it); with
        /// ignoreErrors, a file that can't be read gives none either.
        /// </summary>
        public static IEnumerable<IAuthorization> OwnAuthorizations(this IDirectoryLocation folder, bool ignoreErrors)
        {
            var file = folder.Combine(AuthorizationFile.Name);
            if (!file.Exists()) return null;
            try { return file.ReadHeaderProperty<List<IAuthorization>>(AuthorizationFile.Header); }
            catch (System.Exception) when (ignoreErrors) { return null; }
        }
    }
}
