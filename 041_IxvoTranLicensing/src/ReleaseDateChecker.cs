using System;
using System.Linq;
using System.Reflection;

namespace IxvoTran.Licensing
{
    public class ReleaseDateChecker
    {
        // Supposed to be called by components and used for expiration control of
        // the respectively compiled assemblies
        public static System.Nullable<DateTime> GetReleaseDate(Assembly assembly)
        {
            // Returns null when the assembly has no ReleaseDateAttribute; if several are applied,
            // only the first one is used.
            return assembly.GetCustomAttributes(typeof(ReleaseDateAttribute)).OfType<ReleaseDateAttribute>().FirstOrDefault()?.ToDateTime();
        }
    }
}
