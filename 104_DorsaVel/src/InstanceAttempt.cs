using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel
{
    /// <summary>
    /// A start of the application while another instance runs: its parameters (the file to open)
    /// are added to a list in the configuration folder. The list is read and written while the lock
    /// file exists; deleting the lock file tells the running instance (which watches it) to read
    /// the list.
    /// </summary>
    [SDL("INSTANCE ATTEMPT")]
    public class InstanceAttempt
    {
        public List<string> Parameters { get; set; } = new List<string>();

        static string Name => EntryAssembly.AssemblyProduct;
        public static FileInfo LockFile => new FileInfo(Path.Combine(Config.Directory.FullName, Name + ".instances.lock"));
        static FileInfo ListFile => new FileInfo(Path.Combine(Config.Directory.FullName, Name + ".instances"));

        static List<InstanceAttempt> Pending;
        static FileStream Lock;

        /// <summary>
        /// Takes the lock (waiting for another holder) and reads the pending attempts.
        /// </summary>
        public static List<InstanceAttempt> LockFileAndRead()
        {
            for (int i = 0; Lock == null; i++)
                try { Lock = new FileStream(LockFile.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) when (i < 50) { Thread.Sleep(100); }
            Pending = ListFile.TrySydadexDeserialize<List<InstanceAttempt>>() ?? new List<InstanceAttempt>();
            return Pending;
        }

        /// <summary>
        /// Writes the pending attempts and deletes the lock file.
        /// </summary>
        public static void SaveAndUnlockFile()
        {
            File.WriteAllText(ListFile.FullName, (Pending ?? new List<InstanceAttempt>()).SydadexSerialize());
            Lock?.Dispose();
            Lock = null;
            LockFile.Delete();
        }

        public static void Signal(IEnumerable<string> parameters)
        {
            LockFileAndRead().Add(new InstanceAttempt { Parameters = parameters.EmptyIfNull().ToList() });
            SaveAndUnlockFile();
        }
    }
}
