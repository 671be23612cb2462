using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The running instances of the applications on this machine, kept in a file of the
    /// configuration folder: this one (Current) and the others still alive.
    /// </summary>
    public static class Instances
    {
        public static InstanceInfo Current { get; } = new InstanceInfo { ProcessId = Process.GetCurrentProcess().Id };

        static FileInfo File => new FileInfo(Path.Combine(Config.Directory.FullName, "Instances.config"));

        static bool IsAlive(InstanceInfo i)
        {
            try { return !Process.GetProcessById(i.ProcessId).HasExited; }
            catch (System.ArgumentException) { return false; }
        }

        public static IEnumerable<InstanceInfo> Others =>
            (File.Exists ? File.SydadexDeserialize<List<InstanceInfo>>() : new List<InstanceInfo>())
                .Where(i => i.ProcessId != Current.ProcessId && IsAlive(i)).ToList();

        /// <summary>
        /// The other instance that has the document open; null when none has.
        /// </summary>
        public static InstanceInfo Find(IFileLocation location) =>
            location == null ? null : Others.FirstOrDefault(i => i.Location?.Localizator.EsIgualA(location.Localizator) == true);

        /// <summary>
        /// Stores the other instances (this one leaves the list).
        /// </summary>
        public static void SaveOthers() => System.IO.File.WriteAllText(File.FullName, Others.ToList().SydadexSerialize());
    }
}
