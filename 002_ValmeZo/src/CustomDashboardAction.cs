using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A program a dashboard offers to run: Executable is a file name found on the system's path,
    /// or a full path; it runs with Arguments in ExecutionDirectory.
    /// </summary>
    [SDL("CUSTOM DASHBOARD ACTION")]
    public class CustomDashboardAction
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Executable { get; set; }
        public string Arguments { get; set; }
        public DirectoryInfo ExecutionDirectory { get; set; }

        /// <summary>
        /// The file Executable names: itself when it is a path, else the program of that name on
        /// the system's path (null when there is none).
        /// </summary>
        public FileInfo GetExecutableFile() =>
            Executable.IsNullOrEmpty() ? null : Path.IsPathRooted(Executable) ? new FileInfo(Executable) : Files.FindExecutable(Executable);

        public override string ToString() => Name;
    }
}
