using System.Collections.Generic;
using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeFileLocation
    {
        static readonly Dictionary<string, FileStream> Locks = new Dictionary<string, FileStream>();

        public static ReadableFileLocation ToFileLocation(this string path) => new ReadableFileLocation(path);

        public static ReadableFileLocation ToFileLocation(this FileInfo file) => new ReadableFileLocation(file.FullName);

        /// <summary>
        /// The location of a file path; null when the text is empty or no valid path.
        /// </summary>
        public static ReadableFileLocation TryToFileLocation(this string path)
        {
            try { return path.IsNullOrEmptyOrSpaces() ? null : new FileInfo(path).ToFileLocation(); }
            catch (System.Exception ex) when (ex is System.ArgumentException || ex is System.NotSupportedException || ex is PathTooLongException) { return null; }
        }

        /// <summary>
        /// Keeps a local file open for reading only, so no other process writes it while the
        /// document is open. Nothing for a null location, a server file or a missing file.
        /// </summary>
        public static void LockFileIfIsLocal(this IFileLocation location)
        {
            var path = (location as FileLocation)?.Localizator;
            if (path == null || !File.Exists(path)) return;
            lock (Locks)
                if (!Locks.ContainsKey(path))
                    Locks[path] = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public static void UnLockFileIfIsLocal(this IFileLocation location)
        {
            var path = (location as FileLocation)?.Localizator;
            if (path == null) return;
            lock (Locks)
                if (Locks.TryGetValue(path, out var stream))
                {
                    stream.Dispose();
                    Locks.Remove(path);
                }
        }
    }
}
