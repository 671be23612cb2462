using System;
using System.Collections.Generic;
using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The configuration of the Sydadex server of this machine (its file in the machine's
    /// configuration folder): its name and address, its sites (Bindings), its log database,
    /// where it is installed, the Google keys its sites sign in with.
    /// </summary>
    [SDL("SERVER CONFIGURATION")]
    public class ServerConfiguration
    {
        public string ServerName { get; set; }
        public Uri ServerAddress { get; set; }
        public IEnumerable<BindingConfiguration> Bindings { get; set; }
        public IDataSource LogDataBase { get; set; }
        public bool IsLogEnabled { get; set; }
        public GoogleAuthKeys GoogleAuthKeys { get; set; }
        public DirectoryInfo InstallDirectory { get; set; }
        public bool UseHttpsRedirection { get; set; }

        /// <summary>
        /// The file an installed server version keeps its version in.
        /// </summary>
        public FileInfo UpdateFile => InstallDirectory == null ? null : new FileInfo(Path.Combine(InstallDirectory.FullName, "UPDATES"));

        public string InstalledVersion => UpdateFile.TrySydadexDeserialize<UpdateInfo>()?.Version?.ToString();

        public static IFileLocation File => new FileLocation(Path.Combine(Config.Machine.ConfigurationDirectory.FullName, "Server.config"));

        public static ServerConfiguration Load() => File.Exists() ? File.ReadObject<ServerConfiguration>() : new ServerConfiguration();

        public void Save()
        {
            Config.Machine.ConfigurationDirectory.Create();
            System.IO.File.WriteAllText(File.Localizator, this.SydadexSerialize());
        }
    }
}
