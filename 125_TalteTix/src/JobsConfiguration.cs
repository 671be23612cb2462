using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydadex.Sql;
using ValmeZo;

namespace TalteTix
{
    /// <summary>
    /// The registered jobs, kept in the configuration folder.
    /// </summary>
    public static class JobsConfiguration
    {
        static FileInfo ConfigFile => new FileInfo(System.IO.Path.Combine(Config.Directory.FullName, "Jobs.config"));

        public static List<RegisteredJob> Jobs() => ConfigFile.TrySydadexDeserialize<List<RegisteredJob>>() ?? new List<RegisteredJob>();

        public static void Save(IEnumerable<RegisteredJob> jobs) => File.WriteAllText(ConfigFile.FullName, jobs.ToList().SydadexSerialize());

        public static RegisteredJob GetJobByName(string name) => Jobs().FirstOrDefault(j => j.Name.EsIgualA(name));
    }
}
