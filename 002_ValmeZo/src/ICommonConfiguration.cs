using Sydadex.Scanner;
using Sydadex.Sql;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ValmeZo
{
    /// <summary>
    /// Represents the common configuration that all applications load.
    /// </summary>
    public interface ICommonConfiguration
    {
        /// <summary>
        /// Connections in the environment.
        /// </summary>
        IEnumerable<IDataSource> Connections { get; set; }

        /// <summary>
        /// Sydadex servers in the enviroment
        /// </summary>
        IEnumerable<RegisteredServer> Servers { get; set; }

        /// <summary>
        /// The default connection for cubes.
        /// </summary>
        DatasourceSqlServer DefaultCubeConnection { get; set; }

        /// <summary>
        /// The default scanner.
        /// </summary>
        string DefaultScanner { get; set; }

        /// <summary>
        /// The folder where are the local cubes.
        /// </summary>
        DirectoryInfo LocalCubesFolder { get; set; }

        /// <summary>
        /// The environment that has loaded.
        /// </summary>
        IEngineContext Environment { get; set; }

        /// <summary>
        /// Language configurated in the framework. If it is empty means no overridden and will use the system language.
        /// </summary>
        Languages Language { get; set; }

        /// <summary>
        /// If Sydadex will update it automatically when it is a server.
        /// </summary>
        bool AutoUpdate { get; set; }
    }
}
