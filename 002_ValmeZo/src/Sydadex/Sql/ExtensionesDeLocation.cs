using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Sydadex.Sql
{
    /// <summary>
    /// Files and folders by their location: the file system's operations, and the header
    /// properties of a configuration file (a definition object whose members are read and written
    /// one by one).
    /// </summary>
    public static class ExtensionesDeLocation
    {
        public static bool IsNullOrEmpty(this ILocation location) => location == null || location.Localizator.IsNullOrEmpty();

        public static bool Exists(this ILocation location) =>
            location != null && (File.Exists(location.Localizator) || Directory.Exists(location.Localizator));

        public static IDirectoryLocation ParentDirectory(this ILocation location)
        {
            // The root ("/", "C:\") has no parent.
            var path = location.Localizator.TrimEnd('\\', '/');
            var parent = path.Length == 0 ? null : Path.GetDirectoryName(path);
            return parent.IsNullOrEmpty() ? null : new DirectoryLocation(parent);
        }

        public static IFileLocation Combine(this IDirectoryLocation folder, string name) => new FileLocation(Path.Combine(folder.Localizator, name));

        /// <summary>
        /// The folder at a relative path ("a/b") under this one; this one for none.
        /// </summary>
        public static IDirectoryLocation CombineDirectory(this IDirectoryLocation folder, string path) =>
            path.IsNullOrEmpty() ? folder : new DirectoryLocation(Path.Combine(folder.Localizator, path));

        public static void CreateIfNotExists(this IFileLocation file)
        {
            if (File.Exists(file.Localizator)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file.Localizator));
            File.WriteAllText(file.Localizator, "{}");
        }

        public static void Delete(this IFileLocation file) => File.Delete(file.Localizator);

        /// <summary>
        /// The nearest file of that name in the folder or its parents; null when there is none.
        /// </summary>
        public static IFileLocation FindOut(this IDirectoryLocation folder, string name)
        {
            for (var dir = new DirectoryInfo(folder.Localizator); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, name))) return new FileLocation(Path.Combine(dir.FullName, name));
            return null;
        }

        /// <summary>
        /// The folder's path from another folder (".\" when they are the same).
        /// </summary>
        public static string RelativePathFrom(this IDirectoryLocation folder, IDirectoryLocation root)
        {
            var path = Path.GetFullPath(folder.Localizator).TrimEnd('\\', '/');
            var from = root == null ? null : Path.GetFullPath(root.Localizator).TrimEnd('\\', '/');
            return from != null && path.StartsWith(from, System.StringComparison.OrdinalIgnoreCase) ? path.Substring(from.Length).TrimStart('\\', '/') : path;
        }

        static JObject Headers(string path) => File.Exists(path) && new FileInfo(path).Length > 0 ? JObject.Parse(File.ReadAllText(path)) : new JObject();

        public static void WriteHeaderProperty<T>(this IFileLocation file, string name, T value)
        {
            var headers = Headers(file.Localizator);
            headers[name] = value == null ? JValue.CreateNull() : JToken.Parse(value.SydadexSerialize() ?? "null");
            Directory.CreateDirectory(Path.GetDirectoryName(file.Localizator));
            File.WriteAllText(file.Localizator, headers.ToString());
        }

        public static T ReadHeaderProperty<T>(this IFileLocation file, string name) =>
            Headers(file.Localizator).TryGetValue(name, out var token) ? token.ToString(Newtonsoft.Json.Formatting.None).SydadexDeserialize<T>() : default(T);

        public static T ReadObject<T>(this IFileLocation file) => File.ReadAllText(file.Localizator).SydadexDeserialize<T>();
    }
}
