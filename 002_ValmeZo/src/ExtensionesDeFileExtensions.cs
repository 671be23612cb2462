using System.Linq;
using System.Reflection;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeFileExtensions
    {
        /// <summary>
        /// The file patterns of a kind of file ("*.md|*.markdown").
        /// </summary>
        public static string Patterns(this FileExtensions extension) =>
            typeof(FileExtensions).GetField(extension.ToString()).GetCustomAttribute<ExtensionDescriptionAttribute>()?.Patterns ?? "*.*";

        /// <summary>
        /// The first pattern's extension (".md").
        /// </summary>
        public static string DefaultExtension(this FileExtensions extension) =>
            extension.Patterns().Split('|').First().TrimStart('*');

        /// <summary>
        /// The kind of a file by its extension (the first kind whose first pattern matches);
        /// Unknown when none does.
        /// </summary>
        public static FileExtensions FileExtension(this System.IO.FileInfo file) => FileExtensionOf(file.Extension);

        /// <summary>
        /// The kind of the file a location names (a path or an address), as a file's.
        /// </summary>
        public static FileExtensions FileExtension(this IFileLocation location) => FileExtensionOf(System.IO.Path.GetExtension(location.Localizator));

        static FileExtensions FileExtensionOf(string extension) =>
            System.Enum.GetValues(typeof(FileExtensions)).Cast<FileExtensions>()
                .Where(e => e != FileExtensions.all && e.DefaultExtension().EsIgualA(extension)).DefaultIfEmpty(FileExtensions.Unknown).First();
    }
}
