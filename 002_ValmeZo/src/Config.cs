using System;
using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The applications' configurations, each kept as an SDL file in the user's application data
    /// folder (Sydadex): common settings shared by all of them.
    /// </summary>
    public static class Config
    {
        public static DirectoryInfo Directory
        {
            get
            {
                var d = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sydadex"));
                d.Create();
                return d;
            }
        }

        static CommonConfiguration _Common;
        public static CommonConfiguration Common => _Common ?? (_Common = CommonConfiguration.Load());

        static MachineConfiguration _Machine;
        public static MachineConfiguration Machine => _Machine ?? (_Machine = MachineConfiguration.Load());

        static ServerConfiguration _Server;
        public static ServerConfiguration Server => _Server ?? (_Server = ServerConfiguration.Load());
    }
}
