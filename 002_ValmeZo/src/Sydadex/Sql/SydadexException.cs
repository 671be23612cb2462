using System;
using System.Collections.Generic;
using System.Reflection;

namespace Sydadex.Sql
{
    /// <summary>
    /// An error of the suite, shown to the user as it is.
    /// </summary>
    public class SydadexException : Exception
    {
        static readonly List<Assembly> _IncludedAssemblies = new List<Assembly>();

        protected SydadexException() { }

        public SydadexException(string message) : base(message) { }

        public SydadexException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Assemblies whose texts and exceptions the suite reports (given by any of their types).
        /// </summary>
        public static IEnumerable<Assembly> IncludedAssemblies => _IncludedAssemblies;

        public static void IncludeAssembly(params Type[] types)
        {
            lock (_IncludedAssemblies)
                foreach (var t in types)
                    if (!_IncludedAssemblies.Contains(t.Assembly))
                        _IncludedAssemblies.Add(t.Assembly);
        }
    }
}
