using System;
using System.Linq;

namespace Sydadex.Sql
{
    /// <summary>
    /// The running process.
    /// </summary>
    public static class CurrentDomain
    {
        /// <summary>
        /// Whether the process is a test run (a test framework is loaded).
        /// </summary>
        public static bool IsTesting => AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name.StartsWith("xunit", StringComparison.OrdinalIgnoreCase));

        public static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;
    }
}
