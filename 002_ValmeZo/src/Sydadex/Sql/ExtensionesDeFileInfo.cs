using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace Sydadex.Sql
{
    public static class ExtensionesDeFileInfo
    {
        public static void WriteAllBytes(this FileInfo file, byte[] bytes) => File.WriteAllBytes(file.FullName, bytes);

        public static string NameWithoutExtension(this FileInfo file) => Path.GetFileNameWithoutExtension(file.Name);

        public static void WriteBytes(this FileInfo file, byte[] bytes) => File.WriteAllBytes(file.FullName, bytes);

        public static void WriteText(this FileInfo file, string text) => File.WriteAllText(file.FullName, text);

        /// <summary>
        /// Writes the text; false when the file can't be written.
        /// </summary>
        public static bool TryWriteText(this FileInfo file, string text)
        {
            try { File.WriteAllText(file.FullName, text); return true; }
            catch (IOException) { return false; }
            catch (System.UnauthorizedAccessException) { return false; }
        }

        /// <summary>
        /// Opens the file with the program the system has for it (runs it when it is a program).
        /// </summary>
        public static void Start(this FileInfo file, string arguments = null) =>
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(file.FullName, arguments ?? string.Empty) { UseShellExecute = true });

        /// <summary>
        /// Extracts a zip file into a folder, replacing files of the same name.
        /// </summary>
        public static void UnzipToDirectory(this FileInfo zip, DirectoryInfo dir)
        {
            using (var archive = ZipFile.OpenRead(zip.FullName))
                foreach (var e in archive.Entries.Where(e => e.Name.Length > 0))
                {
                    var target = new FileInfo(Path.Combine(dir.FullName, e.FullName.Replace('\\', '/')));
                    target.Directory.Create();
                    e.ExtractToFile(target.FullName, true);
                }
        }

        /// <summary>
        /// The text of an embedded resource whose name ends with the given one.
        /// </summary>
        public static string GetStringResource(this Assembly assembly, string name)
        {
            var full = assembly.GetManifestResourceNames().FirstOrDefault(n => n == name || n.EndsWith("." + name))
                ?? throw new FileNotFoundException(name);
            using (var r = new StreamReader(assembly.GetManifestResourceStream(full)))
                return r.ReadToEnd();
        }
    }
}
