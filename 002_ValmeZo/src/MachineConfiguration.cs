using System;
using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The settings of this machine (shared by its users): the folder of its configuration files,
    /// and whether the applications read this machine's configuration rather than the user's.
    /// </summary>
    [SDL("MACHINE CONFIGURATION")]
    public class MachineConfiguration
    {
        public static DirectoryInfo DefaultDirectory => new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Sydadex"));

        public DirectoryInfo ConfigurationDirectory { get; set; } = DefaultDirectory;
        public bool UseMachineConfiguration { get; set; }

        static FileInfo File => new FileInfo(Path.Combine(DefaultDirectory.FullName, "Machine.config"));

        public static MachineConfiguration Load() => File.TrySydadexDeserialize<MachineConfiguration>() ?? new MachineConfiguration();

        public void Save()
        {
            DefaultDirectory.Create();
            System.IO.File.WriteAllText(File.FullName, this.SydadexSerialize());
        }
    }
}
