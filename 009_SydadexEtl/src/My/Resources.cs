using System.IO;
using System.Reflection;

namespace Sydadex.Etl.My.Resources
{
    /// <summary>
    /// The assembly's binary resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The default project (Resources/Default_ETL_Project, zipped by the build).
        /// </summary>
        internal static byte[] Default_ETL_Project
        {
            get
            {
                using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream("Sydadex.Etl.Default_ETL_Project.zip"))
                using (var ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
