using System;
using System.IO;
using ValmeZo;

namespace DorsaVel
{
    /// <summary>
    /// Where the applications are installed: the installer's folder of the application, which
    /// holds one folder a version ("app-1.2.3").
    /// </summary>
    public static class SydadexDirectories
    {
        /// <summary>
        /// The folder of this machine's configuration files.
        /// </summary>
        public static DirectoryInfo ConfigurationDirectory => MachineConfiguration.DefaultDirectory;

        public static DirectoryInfo SquirrelRoot
        {
            get
            {
                var exeDir = new FileInfo(EntryAssembly.Assembly.Location).Directory;
                return exeDir.Name.StartsWith("app-", StringComparison.OrdinalIgnoreCase) ? exeDir.Parent
                    : new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), EntryAssembly.AssemblyProduct));
            }
        }
    }
}
