using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace ValmeZo
{
    /// <summary>
    /// The assembly that started the process (the application), its product and version.
    /// </summary>
    public static class EntryAssembly
    {
        public static Assembly Assembly => Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();

        public static string AssemblyProduct => Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Assembly.GetName().Name;

        public static Version CurrentVersion => Assembly.GetName().Version;

        public static ReleaseModes ReleaseMode => Assembly.GetCustomAttribute<DebuggableAttribute>()?.IsJITOptimizerDisabled == true ? ReleaseModes.Development : ReleaseModes.Release;

        public static bool IsDevelopment => ReleaseMode == ReleaseModes.Development;

        public static string VersionDisplayString => CurrentVersion.ToString(3);

        public static string LongDescription => $"{AssemblyProduct} {VersionDisplayString}";

        /// <summary>
        /// Whether two versions are the same (a missing part counts as 0).
        /// </summary>
        public static bool IsEqualVersion(this Version a, Version b) =>
            b != null && a.Major == b.Major && a.Minor == b.Minor && Math.Max(a.Build, 0) == Math.Max(b.Build, 0) && Math.Max(a.Revision, 0) == Math.Max(b.Revision, 0);

        /// <summary>
        /// The application's main colour: its [AssemblyMetadata("MainColor", "#RRGGBB")], or the
        /// suite's blue.
        /// </summary>
        public static Sydadex.Sql.NamedColor MainColor(this Assembly assembly) =>
            new Sydadex.Sql.NamedColor(assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "MainColor")?.Value ?? "#FF4A90C8");
    }
}
