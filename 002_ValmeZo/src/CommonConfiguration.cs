using System.Collections.Generic;
using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The settings every application reads: connections, registered servers, language, updates.
    /// </summary>
    [SDL("COMMON CONFIGURATION")]
    public class CommonConfiguration
    {
        public IEnumerable<IDataSource> Connections { get; set; }
        public IEnumerable<RegisteredServer> Servers { get; set; }
        public Languages InterfaceLanguage { get; set; }
        public bool AutoUpdate { get; set; }
        public DatasourceSqlServer DefaultCubeConnection { get; set; }
        /// <summary>
        /// The environment actions and jobs run in (its connection and catalogs).
        /// </summary>
        public EngineContext Environment { get; set; }

        static FileInfo File => new FileInfo(Path.Combine(Config.Directory.FullName, "Common.config"));

        public static CommonConfiguration Load() => File.Exists ? File.SydadexDeserialize<CommonConfiguration>() : new CommonConfiguration();

        /// <summary>
        /// Raised when a configuration is saved.
        /// </summary>
        public static event System.EventHandler Changed;

        public void Save()
        {
            System.IO.File.WriteAllText(File.FullName, this.SydadexSerialize());
            Changed?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
