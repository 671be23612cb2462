using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The configuration file of a site's folder and the properties kept in it.
    /// </summary>
    public static class ExtensionesDeSiteLocation
    {
        public const string ConfigFileName = "sydadex.config";

        public static IFileLocation ConfigFile(this IDirectoryLocation folder) => folder.Combine(ConfigFileName);

        public static FileInfo ConfigFile(this DirectoryInfo folder) => new FileInfo(Path.Combine(folder.FullName, ConfigFileName));

        public static IDirectoryLocation ToLocation(this DirectoryInfo folder) => new DirectoryLocation(folder.FullName);

        public static T ReadObject<T>(this FileInfo file) => file.SydadexDeserialize<T>();

        public static IBindingProperties BindingProperties(this IDirectoryLocation folder) =>
            folder.ConfigFile().Exists() ? folder.ConfigFile().ReadHeaderProperty<IBindingProperties>("Properties") ?? new SiteBindingProperties() : new SiteBindingProperties();

        public static void SaveObject(this IDirectoryLocation folder, IBindingProperties properties) => folder.ConfigFile().WriteHeaderProperty("Properties", properties);

        public static void WriteHeaderProperty<T>(this IDirectoryLocation folder, string name, T value) => folder.ConfigFile().WriteHeaderProperty(name, value);

        /// <summary>
        /// The icon of a folder by its drive.
        /// </summary>
        public static Images16 Icon16(this IDirectoryLocation folder) => Images16.Folder;
    }
}
